/*
 * Negamax alpha-beta search over a VirtualChessBoard on which pieces are both placed and moved.
 * CreateStrategy fills the strategyList row for the current depth with candidate Steps, most
 * urgent first. The search plays each step with DoStrategy, recurses, and restores the board with
 * UndoStrategy before comparing scores; at the root it records bestStrategy. Leaves are scored by
 * Evaluate and cached under the board's Zobrist ID. Target, the per-depth rows, hasWin and the
 * count field are shared mutable state across the whole recursion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    /// <summary>
    /// Common entry point: pick a step for the given side on the given board.
    /// </summary>
    public interface ISearchEngine
    {
        Step SearchBestStrategy(VirtualChessBoard chessboard, bool isBlack);
    }

    public class GomokuSearchEngine : ISearchEngine
    {
        public struct StepScore
        {
            public Step step;
            public int score;
        }

        public VirtualChessBoard Target;
        /// <summary>
        /// Candidate steps indexed [depth, i], with one row per depth so that a child's
        /// CreateStrategy never overwrites the row its parent is still looping over. The default
        /// constructor gives 6 rows of 250 steps, so depths run from 0 to 5.
        /// </summary>
        public Array2D<Step> strategyList;
        /// <summary>
        /// Written only at the root (depth == SearchDepth) and not cleared between searches.
        /// </summary>
        public Step bestStrategy;
        public int endScore;
        public bool isBlackPlayer;
        /// <summary>
        /// Raised by DoStrategy when a move completes a win; the search methods read it straight
        /// after playing a step and reset it.
        /// </summary>
        public bool hasWin;
        /// <summary>
        /// Side that moves at the root; IsBlackSide derives the side for every other depth from it.
        /// </summary>
        public bool isBlack;

        public virtual int SearchDepth { get; set; }

        //临时列表，用于优化顺序表算法的时间复杂度
        List<VirtualGrid> tempPosScoreList = new List<VirtualGrid>(200);
        public int strategyUpdateMaxCount;

        public Array2D<int> scores;

        /// <summary>
        /// Remaining placements per side (index 0 when side is true, 1 otherwise) allowed on cells
        /// the normal rule rejects. While a side's count is above 0, CreateStrategy's final sweep
        /// calls AddToStrategy in unlimited mode.
        /// </summary>
        public int[] unlimitedChangeCount = new int[2];

        public List<Vector2Int> unconcernPos;

        //受限制的位置，用于弥补无限步的缺陷
        public Vector2Int[][] limitedPos;
        //优先搜索位置，此位置会优先放到深度结点的可选策略中
        public Vector2Int[][] priorPos;

        public float faultChance;

        /// <summary>
        /// Running total of steps written into the current row. Each CreateStrategy resets it, so
        /// callers copy its return value into a local before recursing.
        /// </summary>
        protected int count;
        /// <summary>
        /// Counts board evaluations that missed the score cache.
        /// </summary>
        public int evaluationCount; 

        #region 置换表优化相关内容
        public Zobrist zobrist;
        /// <summary>
        /// Evaluate's cache from Zobrist board ID to score; nothing in this class clears it, so
        /// entries outlive a single search.
        /// </summary>
        public Dictionary<long, int> scoreDict;
        #endregion

        public GomokuSearchEngine()
        {
            Target = new VirtualChessBoard(15, 15);
            // Six depth rows fit a SearchDepth of at most 5; deeper searches need a larger array,
            // as SeriesCheckmateSearchEngine builds.
            strategyList = new Array2D<Step>(6, 250);
            scores = new Array2D<int>(15, 15);
            unconcernPos = new List<Vector2Int>();
            limitedPos = new Vector2Int[6][];
            priorPos = new Vector2Int[6][];
            zobrist = new Zobrist(15, 15, 10000);
            scoreDict = new Dictionary<long, int>();
        }
        public GomokuSearchEngine(int searchDepth) : this()
        {
            SearchDepth = searchDepth;
        }

        /// <summary>
        /// 创建时会将搜索树中的内容覆盖。
        /// 注意，重写此方法时，应当在方法中首先将count置0，再递归搜索
        /// </summary>
        protected virtual int CreateStrategy(VirtualChessBoard target, bool side, int depth)
        {
            //清空列表
            tempPosScoreList.Clear();

            //每次有效落子前都要创建棋盘，将计数器归零，因此在此处创建
            Target.ScanStrategy(side);
            Target.ScanShape();

            count = 0;
            //被筛选的方块
            Target.Foreach(g => g.hasSearched = false);
            // Stages run in priority order, and earlier stages fill the row first. The first stage
            // is the side's own critical points, when it has a critical path; next is the
            // opponent's critical path as defence; then limitedPos for this depth. Any of these
            // that adds a step ends generation. Otherwise priorPos, open lines from the side's
            // critical points and the centre sweep are all appended, and hasSearched keeps any
            // cell from being listed twice.
            var posList = side ? Target.BlackCriticalPosList : Target.WhiteCriticalPosList;

            //如果敌方没有制造死局，则此函数只能为以下情况创建搜索空间
            Target.CreateCriticalPath(side);

            if (Target.CriticalPathPos.Count > 0)
            {
                foreach (var item in posList)
                {
                    AddToStrategy(Target[item.position], depth);
                }
                // Falls through when none of those cells yields a legal step, so generation
                // continues with the next stage.
                if (count > 0)
                {
                    return count;
                }
            }

            //无限步存在的情况下，总有我方和对方没有致命点的时候
            //如果不是以上情况，则视为敌方有死局，我方需要基于敌方死局进行防守
            Target.CreateCriticalPath(!side);
            if (Target.CriticalPathPos.Count > 0)
            {
                foreach (var item in Target.CriticalPathPos)
                {
                    // Vector2Int.zero is treated as an end marker here, so cell (0,0) is never
                    // searched as a defence.
                    if (item == Vector2Int.zero)
                    {
                        Debug.LogWarning("!");
                        break;
                    }
                    AddToStrategy(Target[item], depth);
                }
                if (count > 0)
                {
                    return count;
                }
            }
            if (limitedPos[depth] != null)
            {
                foreach (var item in limitedPos[depth])
                {
                    AddToStrategy(Target[item], depth);
                }
                if (count > 0)
                {
                    return count;
                }
            }
            //优先探索，如果优先探索里的点不具备特殊性，那么再探索其他点
            if (priorPos[depth] != null)
            {
                foreach (var item in priorPos[depth])
                {
                    AddToStrategy(Target[item], depth);
                }
            }
            if (posList.Count > 0)
            {
                foreach (var item in posList)
                {
                    Vector2Int position;
                    // From each critical point, walk outward in each of the four Adjacent
                    // directions, adding empty cells until the board edge or an occupied cell; for
                    // example, two empty cells followed by a piece add those two cells in that
                    // direction.
                    for (int i = 0; i < 4; i++)
                    {
                        position = item.position.Adjacent(i);
                        while (Target.isWithinRange(position) && Target[position].type == GridType.Empty)
                        {
                            AddToStrategy(Target[position], depth);
                            position = position.Adjacent(i);
                        }
                    }
                }
            }

            // Final sweep over the cells CenterForeach visits; cells already listed are skipped
            // through hasSearched.
            Target.CenterForeach((g, x, y) =>
            {
                if (unlimitedChangeCount[side ? 0 : 1] > 0)
                {
                    AddToStrategy(g, depth, true);
                }
                else
                {
                    AddToStrategy(g, depth);
                }
            });

            return count;
        }
        /// <summary>
        /// 原则上，传入的积分越高，那么优化掉的枝丫就越多
        /// </summary>
        /// <param name="g"></param>
        /// <param name="depth"></param>
        /// <param name="isUnlimited"></param>
        /// <returns></returns>
        protected int AddToStrategy(VirtualGrid g, int depth, bool isUnlimited = false)
        {
            // Returns how many steps this call appended, measured against count on entry. For
            // example, a CanMove cell whose reachablePosition starts with two sources and then
            // (-1,-1) appends two moves and returns 2.
            int start = count;
            if (g.hasSearched)
            {
                return 0;
            }
            // Marked before any other check, so a rejected cell is not retried in later stages of
            // the same CreateStrategy either.
            g.hasSearched = true;
            //特殊参与落子（此时无限落子，但公平起见，单子规则不影响特殊落子的规则）
            if (isUnlimited)
            {
                if (!g.IsEmpty)
                {
                    return 0;
                }

                // An OutOfRange cell falls through to the normal rules below, which add nothing
                // for it.
                if (g.strategyType != StrategyType.OutOfRange)
                {
                    // Only a cell the normal rule refuses spends an unlimited placement.
                    if (g.strategyType != StrategyType.CanAdd)
                    {
                        strategyList[depth, count] = new Step { isMove = false, to = g.Position, isUnlimitedStep = true };
                    }
                    else
                    {
                        strategyList[depth, count] = new Step { isMove = false, to = g.Position };
                    }
                    count++;

                    return 1;
                }
            }

            // Normal rules: CanAdd gives one placement, CanMove gives one move per source, and any
            // other type (Unreach, OutOfRange) gives none.
            if (g.strategyType == StrategyType.CanAdd)
            {
                strategyList[depth, count] = new Step { isMove = false, to = g.Position };
                count++;
            }
            else if (g.strategyType == StrategyType.CanMove)
            {
                // One step per reachable source cell, up to four; a (-1,-1) entry ends the list
                // early.
                for (int i = 0; i < 4; i++)
                {
                    if (g.reachablePosition[i].IsNegaOne())
                    {
                        break;
                    }
                    strategyList[depth, count] = new Step { isMove = true, from = g.reachablePosition[i], to = g.Position };
                    count++;
                }
            }
            return count - start;
        }
        protected virtual void DoStrategy(Step strategy, bool side)
        {
            // Only a move is checked with CheckIfWin; a placement never sets hasWin.
            if (strategy.isMove)
            {
                Target.Move(strategy.from, strategy.to);
                if (Target.CheckIfWin(strategy.to))
                {
                    hasWin = true;
                }
            }
            else
            {
                Target.Add(side, strategy.to);
                if (Target[strategy.to].strategyType != StrategyType.CanAdd)
                {
                    unlimitedChangeCount[side ? 0 : 1]--;
                }
            }
        }
        /// <summary>
        /// 评估权重
        /// </summary>
        /// <returns></returns>
        protected virtual int Evaluate(bool side)
        {
            // Scores the position for side, the side to move at this leaf. A board whose Zobrist
            // ID was seen before returns its cached value; otherwise the board is scanned afresh.
            long zobristID = Target.GetBoardID(zobrist);
            if (!scoreDict.TryGetValue(zobristID, out int score))
            {
                Target.ScanShape();
                Target.CreateCriticalPath(side);


                if (Target.CriticalPathPos.Count > 0)
                {
                    // A critical path for side, which moves next, is a win one ply below the
                    // leaf and scored as such; with SearchDepth 4 that is 5000.
                    score = 10000 - (SearchDepth + 1) * 1000;
                }
                else
                {
                    Target.GetScore();
                    // Score difference from side's view, with totalScore[0] belonging to side
                    // true. For example, totals of 320 and 180 give 140 when side is true and -140
                    // otherwise.
                    score = side ? Target.totalScore[0] - Target.totalScore[1] : Target.totalScore[1] - Target.totalScore[0];
                }
                scoreDict.Add(zobristID,score);
                evaluationCount++;
            }
            return score;
        }
        /// <summary>
        /// 回退策略
        /// </summary>
        /// <param name="strategy"></param>
        /// <param name="side"></param>
        protected virtual void UndoStrategy(Step strategy, bool side)
        {
            if (strategy.isMove)
            {
                // Needs the same side DoStrategy was given, so the unlimited count goes back to
                // the right slot.
                Target.Move(strategy.to, strategy.from);
            }
            else
            {
                Target.Remove(strategy.to);
                //此判断可能有问题：无法消除当前落子者和撤回步骤的关联关系
                if(strategy.isUnlimitedStep)
                    unlimitedChangeCount[side ? 0 : 1]++;
            }
        }

        public virtual Step SearchBestStrategy(bool isBlack)
        {
            // The root uses the PVS search, not AlphaBeta; the result is the bestStrategy that
            // AlphaBetaPrinciple stored at depth SearchDepth.
            this.isBlack = isBlack;

            //我们需要模拟遍历所有着法，得到棋局分数最高的走法
            AlphaBetaPrinciple(SearchDepth, -20000, 20000);

            return bestStrategy;
        }

        public Step SearchBestStrategy(VirtualChessBoard chessBoard, bool isBlack)
        {
            // Replaces Target with the caller's board and then calls the virtual overload, so a
            // subclass's SearchBestStrategy and AlphaBeta run.
            Target = chessBoard;
            return SearchBestStrategy(isBlack);
        }

        /// <summary>
        /// 搜索第一个满足条件的策略
        /// </summary>
        /// <param name="isBlack"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public virtual Step SearchFirstStrategy(bool isBlack, Func<Step, int, bool> condition)
        {
            this.isBlack = isBlack;
            // Each root candidate gets a full child search through GetStrategyScore; the method
            // returns default(Step) when no candidate passes condition.
            int length = CreateStrategy(Target, IsBlackSide(SearchDepth), SearchDepth);
            for (int i = 0; i < length; i++)
            {
                int score = GetStrategyScore(strategyList[SearchDepth, i], IsBlackSide(SearchDepth));
                if (condition(strategyList[SearchDepth, i], score))
                {
                    return strategyList[SearchDepth, i];
                }
            }
            return default;
        }
        /// <summary>
        /// 搜索所有满足条件的策略
        /// </summary>
        /// <param name="isBlack"></param>
        /// <returns></returns>
        public virtual Step[] SearchAllStrategy(bool isBlack,Func<Step,int,bool> condition)
        {
            List<Step> strategies = new List<Step>();
            this.isBlack = isBlack;
            int i = 0;
            // Scores candidates the same way as SearchFirstStrategy but keeps every step that
            // passes, in generation order; the array is empty when none does.
            int length = CreateStrategy(Target, IsBlackSide(SearchDepth), SearchDepth);
            int tempScore;
            for (; i < length; i++)
            {
                tempScore = GetStrategyScore(strategyList[SearchDepth, i], IsBlackSide(SearchDepth));
                if(condition(strategyList[SearchDepth, i], tempScore))
                {
                    strategies.Add(strategyList[SearchDepth, i]);
                }
            }
            return strategies.ToArray();
        }
        /// <summary>
        /// 只会返回搜索节点的最佳策略的积分（是指作为对手的节点）
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public virtual int GetStrategyScore(Step step, bool side)
        {
            // Row SearchDepth, which holds the root candidates, is left untouched because the
            // child search starts one row lower.
            DoStrategy(step, side);
            // The child search runs one ply shallower, because the root step has already been
            // played; a root step that wins scores as a win at once.
            int score = hasWin ? 10000 : -AlphaBeta(SearchDepth - 1, -20000, 20000);
            hasWin = false;
            UndoStrategy(step, side);
            return score;
        }
        public virtual int GetStrategyScore(Step step, int depth, bool side)
        {
            DoStrategy(step, side);
            // A win found after the step at depth scores 10000 less 1000 per ply below the root;
            // for example, SearchDepth 4 and depth 2 give 8000.
            int score = hasWin ? 10000 - (SearchDepth - depth) * 1000 : -AlphaBeta(depth - 1, -20000, 20000);
            hasWin = false;
            UndoStrategy(step, side);
            return score;
        }

        /// <summary>
        /// 改造了一下，原则上，偶数深度判断己方的胜利条件，奇数深度判断对方的胜利条件
        /// 这样必杀一子通过则其他策略无法响应，不通过则进入其他阶段，
        /// 如果我方有一手同时制胜+对方有一手同时制胜呢，这个以后考虑（此情况下，我方要稍微（4~6步）地减少自己的胜利速度）
        /// </summary>
        /// <param name="depth"></param>
        /// <param name="alpha"></param>
        /// <param name="beta"></param>
        /// <returns></returns>
        public virtual int AlphaBeta(int depth, int alpha, int beta)
        {
            int value = 0;
            //这个和我方模拟落子是一个道理，奇数深度进行的过程要检测自身制胜手段，偶数深度进行的过程要检测敌方制胜手段
            if (depth <= 0)
            {
                return Evaluate(IsBlackSide(depth));
            }
            // Local copy of count, since each child CreateStrategy resets the field.
            int count = CreateStrategy(Target, IsBlackSide(depth), depth);
            for (int i = 0; i < count; i++)
            {
                DoStrategy(strategyList[depth, i], IsBlackSide(depth));

                if (hasWin)
                {
                    // A win ends the line without recursion; otherwise the child's score is
                    // negated into this side's view.
                    value = 10000 - (SearchDepth - depth) * 1000;
                    hasWin = false;
                }
                else
                    value = -AlphaBeta(depth - 1, -beta, -alpha);

                // Undo comes before the cutoff test, so Target is restored on the beta return too;
                // the search is fail-hard and returns either beta or alpha.
                UndoStrategy(strategyList[depth, i], IsBlackSide(depth));
                if (value >= beta)
                {
                    return beta;
                }
                if (value > alpha)
                {
                    alpha = value;
                    if (depth == SearchDepth)
                    {
                        bestStrategy = strategyList[depth, i];
                        Debug.LogFormat("最佳策略更新为：{0}，得分：{1}", strategyList[depth, i], value);
                    }
                }
            }
            return alpha;
        }
        /// <summary>
        /// 通过PVS++优化的alphaBeta算法
        /// </summary>
        /// <param name="depth"></param>
        /// <param name="alpha"></param>
        /// <param name="beta"></param>
        /// <returns></returns>
        public int AlphaBetaPrinciple(int depth, int alpha, int beta)
        {
            int value = 0;
            // The previous ply's move won, so the side to move here has lost. With SearchDepth 4,
            // a win at the root yields -9000 at depth 3, which is 9000 after negation. The check
            // comes before the leaf test, so a win on the last ply is still caught.
            if (hasWin)
            {
                hasWin = false;
                return (SearchDepth - depth) * 1000 - 10000;
            }

            if (depth <= 0)
            {
                return Evaluate(IsBlackSide(depth));
            }

            int count = CreateStrategy(Target, IsBlackSide(depth), depth);
            // A node with no candidates returns alpha unchanged, as in AlphaBeta.
            if (count == 0)
            {
                return alpha;
            }

            // The first candidate is searched with a full window.
            DoStrategy(strategyList[depth, 0], IsBlackSide(depth));

            if (depth == SearchDepth)
            {
                bestStrategy = strategyList[depth, 0];

                // At the root with a single candidate there is nothing to compare, so the search
                // stops, leaving Target as it found it.
                if (count == 1)
                {
                    UndoStrategy(strategyList[depth, 0], IsBlackSide(depth));
                    return 0;
                }
            }


            int score = -AlphaBetaPrinciple(depth - 1, -beta, -alpha);//从子节点来

            UndoStrategy(strategyList[depth, 0], IsBlackSide(depth));

            // Later candidates are tried only while score is below beta, so once score reaches
            // beta the rest of the row is skipped.
            for (int i = 1; i < count; i++)
            {
                if (score < beta)
                {
                    if (score > alpha)
                        alpha = score;
                    DoStrategy(strategyList[depth, i], IsBlackSide(depth));
                    //首先，进行空窗搜索，空窗范围为(alpha,alpha+1)，如果该分支确实很优质，那么评分将落在搜索空间里
                    value = -AlphaBetaPrinciple(depth - 1, -alpha - 1, -alpha);

                    if (value > alpha && value < beta)
                    {  // 只有当第一步搜索分支分数比alpha大，而且比beta小的时候
                       // 需要进行比较重要的非空窗搜索(这是实测比PVS稍好的主要原因，这样的话评分是精确值，带进剪枝里面更加准确), 
                       // 但重要性远低于第一步的搜索，所以重要性比第一步搜索稍微小一点。
                        score = -AlphaBetaPrinciple(depth - 1, -beta, -value);
                        if (depth == SearchDepth)
                        {
                            bestStrategy = strategyList[depth, i];
                        }
                    }
                    else if (value > score)
                    {
                        // Outside the window the null-window value is only a bound, but it still
                        // replaces score when higher, and the root records that step.
                        score = value;
                        if (depth == SearchDepth)
                        {
                            bestStrategy = strategyList[depth, i];
                        }
                    }
                    UndoStrategy(strategyList[depth, i], IsBlackSide(depth));
                }
            }

            // Returns the best score seen rather than alpha, so the result can lie outside the
            // window.
            return score;
        }
        /// <summary>
        /// 下面的深度搜索是用于搜索理论上应该是内部节点的东西，这个还挺重要的
        /// 布尔数判断深度为奇数还是偶数，以此为依据判断该节点是黑色轮的还是白色轮的。
        /// 布尔数 !=挂钩传入时isBlack，判断挂钩对象的类型，因为亏着子所以维护其他的状态。
        /// 例如：（searchDepth-depth）=1 轮到白子的情况isBlack 为false 深度 % 2=0跟随 depth 
        ///  是奇数时为0=0，depth 是偶数时为1=0，4=0
        /// </summary>
        /// <param name="depth"></param>
        /// <returns></returns>
        protected bool IsBlackSide(int depth)
        {
            // A depth above SearchDepth also works: for depth SearchDepth+1 the C# remainder is
            // -1, which is non-zero, giving the side opposite the root.
            return ((SearchDepth - depth) % 2 != 0) ^ isBlack;
        }
    }
}
