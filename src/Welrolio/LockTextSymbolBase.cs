/*
 * Equation lock: each text slot cycles through the symbol strings in m_textSprite. After every
 * click, the fixed numbers in number are interleaved with the chosen symbols into an expression.
 * The lock opens when that expression splits on '=' into exactly two sides of equal value. Each
 * side is evaluated by a two-stack operator-precedence parser made of Read, PopStack,
 * OperatorPrecedence and Operat, which share the m and s stacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class LockTextSymbolBase : LockBase
    {
        int[] number = { 11, 4, 4, 1, 33, 3 };
        public Text[] m_Texts;
        public int[] m_Key;
        public int[] m_MyKey;
        public string[] m_textSprite;
        public int m_MaxKey = 10;

        //相关变量声明
        public Stack<double> m = new Stack<double>();
        /// <summary>
        /// Pending operators for Read and PopStack; the operands go on m, which both methods share.
        /// </summary>
        public Stack<Char> s = new Stack<Char>();

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].text = m_textSprite[m_Key[i]];
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            for (int i = 0; i < m_Texts.Length; i++)
            {
                // Shows the current choices; m_MyKey is not created here, so it must already hold
                // valid indices.
                m_Texts[i].text = m_textSprite[m_MyKey[i]];
            }
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
            m_Texts[index].text = m_textSprite[m_MyKey[index]];
            if (JudgeEquality())
            {
                LockOpen();
            }
        }

        public override void LockOpen()
        {
            for (int i = 0; i < m_Key.Length; i++)
            {
                m_Texts[i].text = m_textSprite[m_Key[i]];
            }
            base.LockOpen();
        }

        public override void LockReset()
        {
            for (int i = 0; i < m_Texts.Length; i++)
            {
                // Index 0 counts as unset, and JudgeEquality rejects any slot still at 0.
                m_MyKey[i] = 0;
                m_Texts[i].text = m_textSprite[m_MyKey[i]];
            }
        }

        //参数输入
        public void Read(string inputStr)
        {

            // Example "2+3*4": 2 and 3 go on m, and '+' then '*' go on s since 4 outranks 3, then
            // 4 is pushed; PopStack later gives 12 and then 14.
            for (int i = 0; i < inputStr.Length; i++)
            {
                if (IsOper(inputStr[i]) == false)
                {
                    string str = null;
                    // Collects every consecutive non-operator character as one number; the i--
                    // below undoes the extra step, so the outer loop lands on the operator.
                    while (i < inputStr.Length && IsOper(inputStr[i]) == false)
                    {
                        str += inputStr[i];
                        i++;
                    }
                    i--;
                    m.Push(Convert.ToDouble(str));

                }
                else if (s.Count.Equals(0) || s.Peek().Equals('(')) //运算符栈为空||栈顶元素是“（”
                    s.Push(inputStr[i]);
                else if (OperatorPrecedence(inputStr[i]) > OperatorPrecedence(s.Peek())) //输入符优先级大于运算符栈栈顶元素优先级
                    s.Push(inputStr[i]);
                else
                {
                    // The incoming operator does not outrank the top one, so the top one is
                    // applied first and i-- retries the same operator. "8-2-1" thus becomes 6
                    // before the second '-' is pushed, which keeps left-to-right order.
                    double num2 = m.Pop();
                    double num1 = m.Pop();
                    Char oper = s.Pop();
                    m.Push(Operat(num1, num2, oper));
                    i--;
                }
            }
        }
        //栈剩余数据处理
        public double PopStack()
        {
            // Applies the remaining operators from the top down and returns the last result, or 0
            // if no operator was left.
            double sum = 0;
            while (s.Count != 0)
            {

                double num2 = m.Pop();
                double num1 = m.Pop();
                Char oper = s.Pop();
                sum = Operat(num1, num2, oper);
                m.Push(sum);
            }
            return sum;
        }
        //判断是不是符号
        public bool IsOper(Char c)
        {
            if (c.Equals('+') || c.Equals('-') || c.Equals('*') || c.Equals('/'))
            {
                return true;
            }
            return false;
        }

        //符号优先级别
        public int OperatorPrecedence(Char a)
        {
            // Any character other than the four operators gets 0.
            int res = 0;
            switch (a)
            {
                case '+':
                    res = 3;
                    break;
                case '-':
                    res = 3;
                    break;

                case '*':
                    res = 4;
                    break;
                case '/':
                    res = 4;
                    break;
            }
            return res;
        }

        //运算
        public double Operat(double n1, double n2, Char s1)
        {
            double sum = 0;
            switch (s1)
            {
                case '+':
                    sum = n1 + n2;
                    break;
                case '-':
                    sum = n1 - n2;
                    break;
                case '*':
                    sum = n1 * n2;
                    break;
                case '/':
                    sum = n1 / n2;
                    break;
            }
            return sum;
        }
        bool JudgeEquality()
        {
            // Any slot still on symbol 0 means the equation is incomplete.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] == 0)
                {
                    return false;
                }
            }

            string exp = string.Empty;
            // Each entry of number is followed by the symbol chosen for the slot of the same
            // index, while i is below m_textSprite.Length - 1.
            for (int i = 0; i < number.Length; i++)
            {
                exp += number[i];
                if (i < m_textSprite.Length - 1)
                {
                    exp += m_textSprite[m_MyKey[i]];
                }

            }
            // Exactly one '=' must be among the chosen symbols; none or several leave the lock
            // shut.
            string[] sides = exp.Split('=');

            if (sides.Length == 2)
            {
                double left=0;
                double right=0;
                if (isNumber(sides[0]))
                {
                    left = double.Parse(sides[0]);
                }
                else
                {
                    Read(sides[0]);
                    double leftResult = PopStack();
                    left = double.Parse(leftResult.ToString());
                }
                Debug.Log(left);
                if (isNumber(sides[1]))
                {
                    right = double.Parse(sides[1]);
                }
                else
                {
                    Read(sides[1]);
                    // The right side is read back only as an int: if the result's text is not an
                    // integer, TryParse fails and right becomes 0.
                    int rightResult = -1;
                    int.TryParse(PopStack().ToString(),out rightResult);
                    right = rightResult;
                }
                Debug.Log(right);
                if (right==left)
                {
                    return true;
                }
            }

            return false;
        }

        bool isNumber(string str)
        {
            // True when the text holds none of the four operators, so it can be parsed directly.
            for (int i = 0; i < str.Length; i++)
            {
                if (IsOper(str[i]) == true)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
