/*
 * Holds the shared state of a match-three board in static fields, along with the steps that
 * advance it. The board is a row-major list of size*size relics with parallel per-cell lists:
 * connected marks runs of three or more, dropTableNormalize the cells to clear, dropTable and each
 * relic's drop how far a cell falls, and paintwork every cell matched so far. init must run first.
 * InitStep then settles the starting board at once through Mover. During play, StepFirst marks,
 * paints and hands the fall to Animations, and StepSecond ends the game, repeats StepFirst or
 * re-enables touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;

namespace WP7_myDemo01
{
    public class Global : PhoneApplicationPage
    {
        // 盤面に配置できるレリックの数
        public const int size = 8;

        public static Canvas canvas; //フィールドのCanvasへのポインタ
        public static List<Canvas> backs;
        
        public static Relic activeRelic; //操作中のレリックのポインタ

        public static Relic following; //なぞっているレリックのポインタ

        public static List<Relic> relics;
        
        public static List<Relic> newRelicList; //盤上から消えたレリックの代わりに生成された、落下予定のオブジェクトリスト
        
        public static List<bool> paintwork;         //フィールドマスの塗装リスト

        public static List<bool> connected; // レリックの消去情報（マッチング情報）

        public static List<bool> dropTableNormalize;    // ドロップテーブル生成に必要

        public static List<sbyte> dropTable;            // 消えている部分を宙に浮かべるため、 
                                                        // 盤面の列ごとに消えているレリックの数を保持する

        public static Relic swapRel1;                   // レリックの回転
        public static Relic swapRel2;                   // に使う変数

        /// <summary>
        /// True from init until InitStep finishes; it is what lets InitStep's clearing loop run.
        /// </summary>
        private static bool initStep;

        /// <summary>
        /// Set true by init, and by StepSecond once no further run remains on the board.
        /// </summary>
        public static bool touchable;

        // ゲーム開始時の初期化処理
        public static void init()
        {
            canvas = new Canvas();
            backs = new List<Canvas>();

            activeRelic = null;
            relics = new List<Relic>();
            newRelicList = new List<Relic>();
            paintwork = new List<bool>();
            connected = new List<bool>();
            dropTableNormalize = new List<bool>();
            dropTable = new List<sbyte>();

            initStep = true;
            touchable = true;
            

            for(int i = 0; i < size * size; i++){
                paintwork.Insert(i, false);
                connected.Insert(i, false);
                dropTableNormalize.Insert(i, false);
                dropTable.Insert(i, 0);
            }
        }

        //ゲーム開始直後のStep
        public static void InitStep()
        {
            // Fall time is zero while the starting board is settled; the start value is restored
            // at the end.
            Animations.fallTime = 0;
           
            connected = Cleaner(connected);
            connected = Connected(relics);

            //次にすべき消去が無いかcheck
            //→あったら消して、後続のレリックを落下させる。
            while (connected.Contains(true) && initStep)
            {
                // Each pass flags the matched cells, computes how far every cell falls, creates
                // replacement relics and moves everything into place through Mover without
                // animation, then checks again, until no run is left.
                dropTableNormalize = Cleaner(dropTableNormalize);
                
                dropTableNormalize = makeDropTableNormalize(relics, connected);

                dropTable = makeDropTable(relics, dropTableNormalize);

                   
                newRelicList = createNewReliclist();
                Mover(relics, newRelicList);

                connected = Cleaner(connected);
                connected = Connected(relics);
                    

            }
            // painter then colours each background from paintwork and puts every relic at its
            // cell's position.
            paintwork = concatenate(paintwork, connected);
            painter(paintwork);

            initStep = false;

            Animations.fallTime = Animations.startFallTime;
        }

        // 最初のstepで、画像を走らせる。
        // この時点で消える予定のレリックは、消えるまで有効レリックから除かれている。
        public static void StepFirst()
        {
            dropTableNormalize = Cleaner(dropTableNormalize);
            connected = Cleaner(connected);

            connected = Connected(relics);
            if (connected.Contains(true))
            {
                // paintwork keeps its earlier flags and gains the new matches, so a painted cell
                // stays painted for the rest of the game.
                paintwork = concatenate(paintwork, connected);
                painter(paintwork);

                dropTableNormalize = Cleaner(dropTableNormalize);

                dropTableNormalize = makeDropTableNormalize(relics, connected);
                    
                dropTable = makeDropTable(relics, dropTableNormalize);

                // New relics are placed above the board, one per cleared cell in each column, and
                // Animations.Falling then receives the whole board together with the new relics.
                newRelicList = createNewReliclist();
                // レリックがゼロ個であっても、Animationsに取らせておく必要がある。
                Animations.Falling(relics, newRelicList);
                    
            }
        }

        // 完全クリアの判定
        public static bool gameover()
        {
            // Returns true only when every cell has been matched at least once; an empty paintwork
            // would also give true.
            bool ret = true;
            foreach (bool b in paintwork)
            {
                if (b == false)
                {
                    ret = false;
                }
            }
            return ret;
        }

        // Step関数で、2段目移行のstep
        // 新規に生成されたレリックが、次の消去を生み出していることを
        // チェックし、消去すべきレリックがあればキューにStep1を、
        // 無ければ操作可能な状態をONにする。
        public static void StepSecond()
        {
            // A fully painted board ends the game: a message is shown, the root frame navigates to
            // the end page, and the match check below is skipped.
            if (gameover())
            {
                MessageBox.Show("Congratulations! You win the GAME!");
                (Application.Current.RootVisual as PhoneApplicationFrame).Navigate(new Uri("/Endgame.xaml", UriKind.Relative));
                return;
            }
            connected = Cleaner(connected);
            connected = Connected(relics);

            //次にすべき消去が無いかcheck
            //→あったら消して、後続のレリックを落下させる。
            if (connected.Contains(true))
            {
                // Runs created by the fallen relics start another clearing step, so chains
                // continue until the board is still.
                Global.StepFirst();
            }
            else
            {
                touchable = true;
            }
        }

        // connected(paintworkも)の初期化
        // ref方式がしっくり来ず、戻り値を渡す仕様換え
        public static List<bool> Cleaner(List<bool> boolList)
        {
            // Resets the list in place and returns that same list, so the caller's reference is
            // the one that was cleared.
            for (int i = 0; i < boolList.Count; i++)
            {
                boolList[i] = false;
            }
            return boolList;
        }

        // レリック移動
        public static void Mover(List<Relic> relics, List<Relic> newRelicList)
        {
            int drop, oldPos, newPos, newTopProp;

            //落下するレリックの削除処理
            for (int i = 0; i < size; i++)
            {
                // Each column is walked from the bottom row up, so a relic moving down by drop
                // rows lands on a cell that has already been handled in this column.
                for (int j = 7; j >= 0; j--)
                {
                    if (!dropTableNormalize.ElementAt(j * size + i))    // 盤面の縦軸を上→下の順に検証
                    {
                        drop = relics[j * size + i].drop;               // 消えたレリックの数だけ落下させる
                        oldPos = j * size + i;                          // 落下前のポジション
                        // Worked example: the relic at row 3, column 1 with drop 2 moves from
                        // index 25 to (3+2)*8+1 = 41, and its Top becomes 5*55 = 275.
                        newPos = (j + drop) * size + i;                 // 落下後のポジション
                        newTopProp = (j + drop) * 55;                   // 落下後のTopプロパティ
                        canvas.Children.Remove(relics[j * size + i]);   // 大きさの異なるレリックを、要素の削除☆追加で前面へ持ってくる。
                        canvas.Children.Add(relics[j * size + i]);
                        Canvas.SetLeft(relics[j * size + i], i * 55);
                        Canvas.SetTop(relics[j * size + i], newTopProp);
                        relics[newPos] = relics[oldPos];                //n郷の座標を書き換え
                        relics[newPos].pos = newPos;
                        relics[newPos].drop = 0;
                    }
                    else
                    {
                        // 画像置換えのみ
                        relics[j * size + i].disappear();
                    }
                }
            }

            //消去部分に新規追加するレリックたちの処理
            foreach (Relic newRelic in newRelicList)
            {
                // A new relic starts at a negative pos above its column, so pos + drop*size is its
                // landing index: pos -8 with drop 2 in column 0 gives 8, which is row 1.
                int p = newRelic.pos + newRelic.drop * size;
                int top = (p / size) * 55;
                int left = (p % size) * 55;
                relics[p] = newRelic;
                relics[p].pos = p;
                relics[p].drop = 0;
                canvas.Children.Remove(newRelic);
                canvas.Children.Add(newRelic);
                Canvas.SetLeft(newRelic, left);
                Canvas.SetTop(newRelic, top);
            }
        }

        // 消えたレリック分の落下ポジションを決める
        // ドロップテーブル生成：落下するレリックの各x座標ごとの数が取れる
        private static List<Relic> createNewReliclist()
        {
            // dropTable[i] for i below size is the top-row entry, which holds the number of
            // cleared cells in column i; one new relic is made for each of them.
            List<Relic> newRelicList = new List<Relic>();
            for (int i = 0; i < size; ++i)
            {
                for (int j = 1; j <= dropTable[i]; j++)
                {
                    // The j-th new relic in column i gets pos i - 8*j, one row higher each time;
                    // with two cleared cells in column 3 the positions are -5 and -13.
                    int newPos = i - size * j;
                    Relic rel = new Relic(newPos);
                    // The top cell's drop equals the column's cleared count, so every new relic in
                    // the column falls by that many rows.
                    rel.drop = relics[i].drop;
                    rel.MouseLeftButtonDown += Events.relic_MouseLeftButtonDown;
                    rel.Hold += Events.relic_Hold;
                    canvas.Children.Add(rel);
                    // Adding size*size makes the negative pos non-negative before the modulo,
                    // since C# % keeps the sign of the left operand: -5 + 64 = 59, and 59 % 8 = 3.
                    Canvas.SetLeft(rel, ((rel.pos + size * size) % size) * 55);
                    Canvas.SetTop(rel, calcOldTopProp(rel));
                    newRelicList.Add(rel);
                }
            }
            return newRelicList;
        }

        // 新規発生アイテムを表示するためのプロパティ
        public static int calcOldTopProp(Relic rel)
        {
            // Math.Floor rounds negative positions down, so pos -5 gives row -1 and Top -55; plain
            // integer division would truncate it to row 0.
            int oldPos = (int)Math.Floor((double)rel.pos / size);
            int oldTopProp = oldPos * 55;
            return oldTopProp;
        }

        // 新規発生アイテムの着地点がノーマライズされたテーブルを参照して決まる。
        public static int calcNewTopProp(Relic rel)
        {
            int oldPos = (int)Math.Floor((double)rel.pos / size);
            // The landing Top is the start row plus drop: pos -13 with drop 2 gives (-2 + 2) * 55
            // = 0.
            int newTopProp = (oldPos + rel.drop) * 55;
            return newTopProp;
        }

        // ドロップテーブル生成
        private static List<sbyte> makeDropTable(List<Relic> relics, List<bool> dropTableNormalize)
        {
            List<sbyte> dropTable = new List<sbyte>();

            for (int i = 0; i < size * size; i++)
            {
                dropTable.Insert(i, 0);
            }

            // Each column is walked bottom-up with a running count of cleared cells, and every
            // cell gets the count at or below it. For example, if rows 5 and 6 are cleared, rows 7
            // down to 0 receive 0, 1, 2, 2, 2, 2, 2, 2.
            for (int i = 0; i < size; i++)
            {
                int drop = 0;
                for (int j = 7; j >= 0; j--)
                {
                    if(dropTableNormalize.ElementAt(j * size + i))
                    {
                        drop += 1;
                        relics[j * size + i].drop = 0;
                        dropTable[j * size + i] = 0;
                    }
                    relics[j * size + i].drop = drop;
                    dropTable[j * size + i] = (sbyte)drop;
                }
            }
            return dropTable;
        }

        // ドロップテーブルのノーマライズ
        private static List<bool> makeDropTableNormalize(
                    List<Relic> relics, List<bool> connected)
        {
            // Builds a new list with the same flags as connected, so later changes to connected
            // leave the clear set untouched.
            List<bool> dropTableNormalize = new List<bool>();

            for(int i = 0; i < size * size; i++)
            {
                if (connected.ElementAt(i))
                {
                    dropTableNormalize.Insert(i, true);
                }
                else
                {
                    dropTableNormalize.Insert(i, false);
                }
            }
            return dropTableNormalize;
        }

        /// <summary>
        /// Returns a new list of 64 flags, each true where either input is true; both inputs need
        /// at least 64 entries.
        /// </summary>
        public static List<bool> concatenate(List<bool> list1, List<bool> list2)
        {
            List<bool> emplus = new List<bool>();
            for (int i = 0; i < 64; i++)
            {
                // list1のi番目 || list2のi番目
                emplus.Insert
                    (
                        i,
                        list1.ElementAt(i) || list2.ElementAt(i)
                    );
            }
             return emplus;
        }

        // レリックの消去を取得する
        public static List<bool> Connected(List<Relic> relics)
        {
            Relic.relicsType current = Relic.relicsType.EMPTY;

            // count and start track the horizontal run in row i, vCount and vStart the vertical run
            // in column i, within the same pass.
            int count, start;
            Relic.relicsType latest = Relic.relicsType.EMPTY;
            // 同じレリックが3つ以上つながっていたら消去対象にする
            for (int i = 0; i < size; i++)
            {
                // i行目最初の画像を代入
                current = relics.ElementAt(i * size).type;
                // Because current already holds the first cell's type, that cell counts as 1; any
                // differing type starts a new run at j with count 1.
                count = 0;
                start = 0;
                // i列目の一番上の画像を代入
                latest = relics.ElementAt(i).type;
                int vCount = 0;
                int vStart = 0;
                for (int j = 0; j < size; j++)
                {
                    // [i][j]に配置してある=現在参照しているレリックのタイプ
                    // が、上記レリックと同じ？
                    if (relics.ElementAt(i * size + j).type == current)
                    {
                        count++;
                    }
                    else
                    {
                        current = relics.ElementAt(i * size + j).type;
                        start = j;
                        count = 1;
                    }

                    // 3つ以上横並びになっていたら
                    if (count >= 3)
                    {
                        // Once a run reaches three, its cells are marked, and they are marked
                        // again as the run grows: A A A A marks columns 0 to 2 at j = 2, and 0 to
                        // 3 at j = 3.
                        for (int h = start; h < start + count; h++)
                        {
                            connected[i * size + h] = true;
                        }
                    }

                    // とおなじ操作を縦方向にやるだけなのでコメント略
                    if (relics.ElementAt(j * size + i).type == latest)
                    {
                        vCount++;
                    }
                    else
                    {
                        latest = relics.ElementAt(j * size + i).type;
                        vStart = j;
                        vCount = 1;
                    }

                    if (vCount >= 3)
                    {
                        for (int h = vStart; h < vStart + vCount; h++)
                        {
                            connected[h * size + i] = true;
                        }
                    }
                }
            }
            // Marks go into the shared connected field and are never cleared here, so callers
            // reset it with Cleaner first.
            return connected;
        }

        // マッチングの消去を表現するため、盤面を塗装する
        public static void painter(List<bool> work)
        {
            // Cells set in work get the red brush and the rest the blue one. Every relic is
            // removed and added again so it sits above the backgrounds, then placed at its grid
            // position.
            for (int i = 0; i < size * size; i++)
            {
                if (work.ElementAt(i))
                {
                    backs.ElementAt(i).Background
                        = new SolidColorBrush(Color.FromArgb(120, 255, 50, 50));
                }
                else
                {
                    backs.ElementAt(i).Background
                        = new SolidColorBrush(Color.FromArgb(120, 50, 50, 255));
                }

                // タッチフィールド内のレリック塗装
                canvas.Children.Remove(relics.ElementAt(i));
                canvas.Children.Add(relics.ElementAt(i));
                Canvas.SetLeft(relics.ElementAt(i), (i % size) * 55);
                Canvas.SetTop(relics.ElementAt(i), (i / size) * 55);
            }
        }

        // 二つのレリックが隣にあるかどうかを判定する
        public static bool isNeighborhood(Relic rel1, Relic rel2)
        {
            // Two relics are neighbours when they are in the same row and one index apart, or in
            // the same column and size apart. Positions 7 and 8 differ by 1 but lie in rows 0 and
            // 1, so they are not neighbours.
            if (Math.Abs(rel1.pos - rel2.pos) == 1 && rel1.pos / size == rel2.pos / size)
            {
                return true;
            }
            else if (Math.Abs(rel1.pos - rel2.pos) == size && rel1.pos % size == rel2.pos % size)
            {
                return true;
            }
            return false;
        }
    }
}
