/*
 * Keeps the game's steps on a stack and converts steps and board patterns to compact byte arrays
 * and Base64 text. Each cell is one byte, x + y * 15, which fits a 15 by 15 board into 0 to 224
 * and leaves 255 free as a marker. Steps are written oldest first as byte pairs, 255 then the cell
 * for a placement or from then to for a move, followed by a closing 0. Patterns are a leading 0,
 * the black cells, a 255, then the white cells.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class Recorder
    {
        public Stack<Step> Steps { get; private set; }
        /// <summary>
        /// Returns default(Step) when the stack is empty, so callers should check HasLastStep
        /// first.
        /// </summary>
        public Step LastStep => Steps.Count > 0 ? Steps.Peek() : default;
        public bool HasLastStep => Steps.Count > 0;

        public Recorder()
        {
            Steps = new Stack<Step>();
        } 

        /// <summary>
        /// isUnlimited only sets isUnlimitedStep; both branches push a placement at pos.
        /// </summary>
        public void AddAdd(Vector2Int pos,bool isUnlimited = false)
        {
            if (isUnlimited)
            {
                Steps.Push(new Step { isMove = false, to = pos ,isUnlimitedStep = true});
            }
            else
            {
                Steps.Push(new Step { isMove = false, to = pos });
            }
        }

        public void AddMove(Vector2Int from,Vector2Int to)
        {
            Steps.Push(new Step { isMove = true, from=from,to=to });
        }

        public Step Undo()
        {
            // Stack.Pop throws InvalidOperationException on an empty stack; HasLastStep tells
            // whether a step is left.
            return Steps.Pop();
        }

        public string OutputStepsString()
        {
            // Stack.ToArray lists the newest step first; OutputStepsData reverses that order.
            return System.Convert.ToBase64String(OutputStepsData(Steps.ToArray()));
        }

        public Step[] InputStepsString(string str)
        {
            return InputStepsData(System.Convert.FromBase64String(str));
        }

        /// <summary>
        /// 以字节为单位输出
        /// </summary>
        public byte[] OutputStepsData(Step[] steps)
        {
            var list = new List<byte>();
            // Walks from the end because the array comes newest first, so the bytes run oldest
            // first. For example, placing at (7,7) and then moving (7,7) to (8,7) gives 255, 112,
            // 112, 113, 0.
            for (int i = steps.Length - 1; i >= 0; i--)
            {
                if (!steps[i].isMove)
                {
                    list.Add(255);
                    list.Add(V2IntToByte(steps[i].to));
                }
                else
                {
                    list.Add(V2IntToByte(steps[i].from));
                    list.Add(V2IntToByte(steps[i].to));
                }
            }
            // A 0 ends the list; the reader takes whole pairs before it, so a move that starts at
            // cell 0, (0,0), is read as a move.
            list.Add(0);
            return list.ToArray();
        }

        public Step[] InputStepsData(byte[] bytes)
        {
            var list = new List<Step>();
            int i = 0;
            // Reads whole pairs; the single 0 that ends the data is left over.
            while (i + 1 < bytes.Length)
            {
                // A first byte of 255 marks a placement; no cell encodes to 255, so a move's start
                // is never mistaken for it.
                if (bytes[i] == 255)
                {
                    list.Add(new Step { isMove = false, to = ByteToV2Int(bytes[i + 1]) });
                    i+=2;
                    continue;
                }
                else
                {
                    // Steps read back come out oldest first, the reverse of Steps.ToArray.
                    list.Add(new Step { isMove = true, from = ByteToV2Int(bytes[i]), to = ByteToV2Int(bytes[i+1]) });
                    i += 2;
                    continue;
                }
            }
            return list.ToArray();
        }

        public string OutputPatternString(Pattern pattern)
        {
            return System.Convert.ToBase64String(OutputPatternData(pattern));
        }

        public Pattern InputPatternString(string str)
        {
            return InputPatternData(System.Convert.FromBase64String(str));
        }

        public byte[] OutputPatternData(Pattern pattern)
        {
            var list = new List<byte>();
            // InputPatternData starts reading at index 1, so it skips this leading 0.
            list.Add(0);
            foreach (var pos in pattern.blackPosition)
            {
                list.Add(V2IntToByte(pos));
            }
            // 255 separates the black cells from the white ones.
            list.Add(255);
            foreach (var pos in pattern.whitePosition)
            {
                list.Add(V2IntToByte(pos));
            }
            return list.ToArray();
        }

        public Pattern InputPatternData(byte[] bytes)
        {
            var p = new Pattern();
            var isInputBlack = true;//摆棋子时先摆黑再摆白
            // Every byte after the first is a cell, and 255 switches to white; for example, 0,
            // 112, 255, 113 gives black (7,7) and white (8,7).
            for (int i = 1; i < bytes.Length; i++)
            {
                if (bytes[i] == 255)
                {
                    isInputBlack = false;
                    continue;
                }
                if (isInputBlack)
                {
                    p.blackPosition.Add(ByteToV2Int(bytes[i]));
                }
                else
                {
                    p.whitePosition.Add(ByteToV2Int(bytes[i]));
                }
            }
            return p;
        }

        public byte StepToByte(Step step)
        {
            //先传落子的坐标
            if (step.isMove)
            {
                return (byte)(V2IntToByte(step.to) | 128);
            }
            else
            {
                return (byte)(V2IntToByte(step.to) | 128);
            }
        }

        byte V2IntToByte(Vector2Int v2)
        {
            // Convert.ToByte throws OverflowException outside 0 to 255, for example for (-1,-1),
            // which gives -16.
            return System.Convert.ToByte(v2.x + v2.y * 15);
        }

        Vector2Int ByteToV2Int(byte b)
        {
            // Inverse of V2IntToByte: 113 gives (113 % 15, 113 / 15) = (8, 7).
            return new Vector2Int(b % 15, b / 15);
        }
    }

    public struct Step
    {
        public bool isMove;
        public Vector2Int from;
        public Vector2Int to;
        /// <summary>
        /// Set only through AddAdd; the byte formats above write only isMove, from and to.
        /// </summary>
        public bool isUnlimitedStep;

        /// <summary>
        /// A step counts as null when either target coordinate is negative; SetNull uses (-1,-1).
        /// </summary>
        public bool IsNull => to.x < 0 || to.y < 0;

        public void SetNull()
        {
            to = new Vector2Int(-1, -1);
        }

        public override string ToString()
        {
            string a = "";
            if (isMove)
            {
                // The text uses Vector2Int's own format, for example (7, 7)移动至(8, 7).
                a = $"{from}移动至{to}";
            }
            else
            {
                a = $"落子至{to}";
            }
            return a;
        }
    }
}
