// Stand-in for the phone: starts the app, then reads one command a line from standard input.
using System;
using WindowsPhone;

Phone phone = new Phone(Console.Out);
phone.Start<WP7_myDemo01.App>();
return phone.Run(Console.In);
