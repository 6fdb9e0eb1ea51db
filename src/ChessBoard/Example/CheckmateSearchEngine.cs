/*
 * Alpha-beta search that only looks for forced wins. Candidate steps are narrowed to the mover's
 * critical-path cells, else the opponent's, else the centre cells, and every leaf that has not won
 * scores 0. A positive result therefore means a win is reached within the depth, and sooner wins
 * score higher. At depth 3 a line goes deeper only while the side that just moved still has a
 * critical path. SearchFirstStrategy and SearchAllStrategy test each root candidate through the
 * inherited GetStrategyScore, which runs this AlphaBeta one ply down.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class CheckmateSearchEngine : GomokuSearchEngine
    {
        //我方必杀策略
        public List<Step> winStrategy;
        public CheckmateSearchEngine(int searchDepth) : base(searchDepth)
        {
            winStrategy = new List<Step>();
        }
        /// <summary>
        /// Unlike the base version, a stage that finds a critical path returns at once even if it
        /// added no steps, and limitedPos, priorPos and unlimited placements are not used.
        /// </summary>
        protected override int CreateStrategy(VirtualChessBoard target, bool side, int depth)
        {
            //每次有效落子前都要创建棋盘，将计数器归零，因此在此处创建
            count = 0;
            Target.ScanStrategy(side);
            Target.ScanShape();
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
            target.CenterForeach((g, x, y) =>
            {
                AddToStrategy(g, depth);
            });

            return count;
        }

        /// <summary>
        /// Every leaf scores 0, so a line that has not won by the horizon counts as neither a win
        /// nor a loss.
        /// </summary>
        protected override int Evaluate(bool side)
        {
            return 0;
        }

        public override int AlphaBeta(int depth, int alpha, int beta)
        {
            int value = 0;
            // Kept local because the recursive CreateStrategy calls reset the shared count field.
            int count = 0;
            //在设置为奇数的情况下，会需要检测自身是否有制胜手段（我方无死局）
            if (depth <= 0)
            {
                return Evaluate(IsBlackSide(depth));
            }
            count += CreateStrategy(Target, IsBlackSide(depth), depth);
            for (int i = 0; i < count; i++)
            {
                //连续杀招模式：进行杀招验证的时候给对方留一子，当敌方挡掉一手后，我方还是有致命点而敌方无致命点，且深度为1时，可以认为找到一条杀招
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
                    // Sooner wins score higher: with SearchDepth 5, a win played at depth 5 gives
                    // 10000 and one at depth 3 gives 8000.
                    value = 10000 - (SearchDepth - depth) * 1000;
                    hasWin = false;
                }
                // 把偶数转为奇数深度进行判断
                else if (depth == 3)
                {
                    // After a step at depth 3, the search goes deeper only if that same side still
                    // has a critical path; otherwise the line scores 0 without searching the
                    // reply.
                    Target.ScanShape();
                    Target.CreateCriticalPath(IsBlackSide(depth));
                    if (Target.CriticalPathPos.Count == 0)
                    {
                        value = 0;
                    }
                    else
                        value = -AlphaBeta(depth - 1, -beta, -alpha);
                }
                else
                {
                    value = -AlphaBeta(depth - 1, -beta, -alpha);
                }

                UndoStrategy(strategyList[depth, i], IsBlackSide(depth));
                if (value >= beta)
                {
                    return beta;
                }
                if (value > alpha)
                {
                    alpha = value;
                    // Root improvements record both the step and its score, in bestStrategy and
                    // endScore.
                    if (depth == SearchDepth)
                    {
                        bestStrategy = strategyList[depth, i];
                        endScore = value;
                    }
                }
            }
            return alpha;
        }
        /// <summary>
        /// 寻找最佳连续杀招，与搜索必杀一子不同，此方法将定格下精确步骤而非只搜索最佳点
        /// </summary>
        /// <param name="isBlack"></param>
        /// <returns></returns>
        public override Step SearchBestStrategy(bool isBlack)
        {
            this.isBlack = isBlack;

            AlphaBeta(SearchDepth, -20000, 20000);

            return bestStrategy;
        }
        /// <summary>
        /// 寻找所有的必杀策略
        /// </summary>
        /// <param name="isBlack"></param>
        /// <returns></returns>
        public Step[] SearchAllStrategy(bool isBlack)
        {
            this.isBlack = isBlack;
            winStrategy = new List<Step>();
            // Root candidates sit in row SearchDepth, which the child searches inside
            // GetStrategyScore never write to, so the loop can still read them after each score.
            int length = CreateStrategy(Target, IsBlackSide(SearchDepth), SearchDepth);
            for (int i = 0;i < length; i++)
            {
                Debug.LogFormat("正在检查策略({0})：{1}", i, strategyList[SearchDepth, i]);
                if(GetStrategyScore(strategyList[SearchDepth, i], IsBlackSide(SearchDepth)) > 0)
                {
                    winStrategy.Add(strategyList[SearchDepth, i]);
                    Debug.LogWarningFormat("发现必胜策略({0})：{1}", i, strategyList[SearchDepth, i]);
                }
            }
            return winStrategy.ToArray();
        }
        /// <summary>
        /// 寻找首个必杀策略
        /// </summary>
        /// <param name="isBlack"></param>
        /// <returns></returns>
        public Step SearchFirstStrategy(bool isBlack)
        {
            return base.SearchFirstStrategy(isBlack, (step, score) => score > 0);
        }
    }
}
