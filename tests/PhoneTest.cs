using System.IO;
using Microsoft.Phone.Controls;
using WindowsPhone;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WP7_myDemo01.Tests
{
    /// <summary>Starts the app on a new phone, as the start command does.</summary>
    public abstract class PhoneTest
    {
        protected readonly StringWriter output = new StringWriter();
        protected readonly Phone phone;

        protected PhoneTest()
        {
            phone = new Phone(output);
            phone.Start<App>();
        }

        protected PhoneApplicationPage Shown => phone.Frame.Content;
    }
}
