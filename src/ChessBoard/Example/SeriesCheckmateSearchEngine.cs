/*
 * Search for a forced series of threats. Candidates come from the mover's critical path, else the
 * opponent's, else the centre cells, and leaves score 0. On odd depths above 1, a line goes deeper
 * only while the side that just moved still has a critical path. hasShaped caches the shape scan
 * between a step and the next candidate generation. SearchAvailableStrategies uses the search
 * defensively: when the opponent has such a series, it keeps the replies after which the
 * opponent's search no longer finds a win.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class SeriesCheckmateSearchEngine : GomokuSearchEngine
    {
        /// <summary>
        /// True while the last ScanShape still matches the board. DoStrategy and each undo in
        /// AlphaBeta clear it, and the odd-depth check sets it after rescanning so the child's
        /// CreateStrategy skips another scan.
        /// </summary>
        private bool hasShaped;
        public SeriesCheckmateSearchEngine(int searchDepth) : base(searchDepth)
        {
            // Nine rows of 200 steps, covering depths 0 to 8 including the extra row SearchDepth+1
            // that SearchAvailableStrategies uses, so SearchDepth can be at most 7.
            strategyList = new Array2D<Step>(9, 200);
        }

        protected override int CreateStrategy(VirtualChessBoard target, bool side, int depth)
        {
            //每次有效落子前都要创建棋盘，将计数器归零，因此在此处创建
            count = 0;
            // ScanStrategy takes side, so it runs on every call; only ScanShape is skipped while
            // hasShaped holds.
            Target.ScanStrategy(side);
            if(!hasShaped)
            {
                Target.ScanShape();
                hasShaped = true;
            }
            //被筛选的方块
            target.Foreach(g => g.hasSearched = false);
            //如果敌方没有制造死局，则此函数只能为以下情况创建搜索空间
            Target.CreateCriticalPath(side);
            if (Target.CriticalPathPos.Count > 0)
            {
                foreach (var pos in Target.CriticalPathPos)
                {
                    AddToStrategy(Target[pos], depth);
                }
                return count;
            }
            //无限步存在的情况下，总有我方和对方没有致命点的时候
            //如果不是以上情况，则视为敌方有死局，我方需要基于敌方死局进行防守
            Target.CreateCriticalPath(!side);
            if (Target.CriticalPathPos.Count > 0)
            {
                foreach (var pos in Target.CriticalPathPos)
                {
                    AddToStrategy(Target[pos], depth);
                }
                return count;
            }

            //就单子差异而言，杀招的差异在于更加严格的筛选，其他基本一致
            target.CenterForeach((g, x, y) =>{ AddToStrategy(g, depth); });

            return count;
        }

        protected override int Evaluate(bool side)
        {
            return 0;
        }

        protected override void DoStrategy(Step strategy, bool side)
        {
            base.DoStrategy(strategy, side);
            hasShaped = false;
        }

        public override int AlphaBeta(int depth, int alpha, int beta)
        {
            int value = 0;
            int count = 0;
            //在设置为奇数的情况下，会需要检测自身是否有制胜手段（我方无死局）
            if (depth <= 0)
            {
                return Evaluate(IsBlackSide(depth));
            }
            count += CreateStrategy(Target, IsBlackSide(depth), depth);
            // With no candidates this node scores 0, a neutral result, rather than returning
            // alpha.
            if (count == 0)
            {
                return 0;
            }
            for (int i = 0; i < count; i++)
            {
                //奇数的时候，我方要留一手落子
                if (depth == 1)
                {
                    if (strategyList[depth, i].isMove)
                    {
                        DoStrategy(strategyList[depth, i], IsBlackSide(depth));
                    }
                }
                else
                {
                    DoStrategy(strategyList[depth, i], IsBlackSide(depth));
                }
                if (hasWin)
                {
                    value = 10000 - (SearchDepth - depth) * 1000;
                    hasWin = false;
                }
                //要在深度为1的时候取得落子策略，除非本方没有我方没有致命点
                else if (depth % 2 == 1)
                {
                    // Odd here means absolute depth: with SearchDepth 5, the root side moves at
                    // depths 5, 3 and 1. After each of its steps above depth 1 it must still hold
                    // a critical path, and at depth 1 no reply is searched.
                    if (depth == 1)
                    {
                        value = 0;
                    }
                    else
                    {
                        Target.ScanShape();
                        hasShaped = true;
                        Target.CreateCriticalPath(IsBlackSide(depth));
                        if (Target.CriticalPathPos.Count == 0)
                        {
                            value = 0;
                        }
                        else
                        {
                            value = -AlphaBeta(depth - 1, -beta, -alpha);
                        }
                    }
                }
                else
                {
                    value = -AlphaBeta(depth - 1, -beta, -alpha);
                }

                UndoStrategy(strategyList[depth, i], IsBlackSide(depth));
                // The undo changed the board, so the cached shape scan no longer matches it.
                hasShaped = false;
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
                    }
                }
            }
            return alpha;
        }
        /// <summary>
        /// 寻找最佳连续杀招
        /// </summary>
        /// <param name="isBlack"></param>
        /// <returns></returns>
        public override Step SearchBestStrategy(bool isBlack)
        {
            this.isBlack = isBlack;

            // The root score is kept in endScore for SearchAvailableStrategies to read.
            endScore = AlphaBeta(SearchDepth, -20000, 20000);

            return bestStrategy;
        }
        /// <summary>
        /// 寻找所有的可用策略
        /// </summary>
        /// <param name="isBlack"></param>
        /// <returns></returns>
        public Step[] SearchAvailableStrategies(bool isBlack)
        {
            // Runs the series search for the opponent first. This also sets isBlack to !isBlack,
            // which the later AlphaBeta calls rely on to search from the opponent's side.
            SearchBestStrategy(!isBlack);
            if (endScore > 0)
            {
                System.Collections.Generic.List<Step> strategies = new System.Collections.Generic.List<Step>();
                // Own replies go in row SearchDepth+1, above every row the opponent's
                // AlphaBeta(SearchDepth) writes, so the list survives the searches inside the
                // loop.
                int count = CreateStrategy(Target, isBlack, SearchDepth + 1);
                for (int i = 0; i < count; i++)
                {
                    DoStrategy(strategyList[SearchDepth + 1, i], isBlack);
                    // A reply is kept when the opponent's best result after it is 0 or less,
                    // meaning no series win remains; these searches also overwrite bestStrategy.
                    if (AlphaBeta(SearchDepth, -20000, 20000) <= 0) 
                    {
                        strategies.Add(strategyList[SearchDepth + 1, i]);
                    }
                    UndoStrategy(strategyList[SearchDepth + 1, i], isBlack);
                }
                return strategies.ToArray();
            }
            // null means the opponent had no series win; an empty array means it had one but no
            // reply stops it.
            return null;
        }
        /// <summary>
        /// 寻找首个策略（存在必杀一子就返回该落子点）
        /// </summary>
        /// <param name="isBlack"></param>
        /// <returns></returns>
        public Step SearchFirstStrategy(bool isBlack)
        {
            return base.SearchFirstStrategy(isBlack, (step, score) => score > 0);
        }
    }
}
