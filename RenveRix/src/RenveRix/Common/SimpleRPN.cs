/*
 * Evaluates arithmetic with +, -, *, / and parentheses on decimal numbers. ToRPN tokenizes the
 * infix text into a postfix list of decimals and operator chars, using an operator stack ordered
 * by Priority. ComputeRPN replays that list on a value stack. Unary minus becomes '~' so that it
 * pops one operand instead of two.
 */
using System;
using System.Collections;
using System.Globalization;

namespace RenveRix.Common
{
	/// <summary>
	/// 简单四则运算：把表达式转为逆波兰式后求值，如 "88.00*1.1+2" 得 "98.8"
	/// </summary>
	public class SimpleRPN
	{
		public static string ComputeRPN(string expression)
		{
			ArrayList rpn = ToRPN(expression);
			Stack values = new Stack();
			foreach (object item in rpn)
			{
				if (item is decimal)
				{
					values.Push(item);
					continue;
				}
				char op = (char)item;
				// A missing operand, as in "2+", makes Stack.Pop throw InvalidOperationException
				// rather than FormatException.
				decimal right = (decimal)values.Pop();
				if (op == '~')
				{
					values.Push(-right);
					continue;
				}
				decimal left = (decimal)values.Pop();
				switch (op)
				{
					case '+': values.Push(left + right); break;
					case '-': values.Push(left - right); break;
					case '*': values.Push(left * right); break;
					// '/' falls to default; a zero divisor throws DivideByZeroException.
					default: values.Push(left / right); break;
				}
			}
			if (values.Count != 1)
			{
				throw new FormatException("表达式错误: " + expression);
			}
			// 去掉小数末尾多余的 0
			decimal result = (decimal)values.Pop() / 1.000000000000000000000000000000000m;
			// Example: 88.00*1.1 gives 96.800, adding 2 gives 98.800, and the division above turns
			// it into 98.8.
			return result.ToString(CultureInfo.InvariantCulture);
		}

		private static int Priority(char op)
		{
			// '(' gets 0, so the popping loop in ToRPN stops at an open parenthesis.
			if (op == '~') return 3;
			if (op == '*' || op == '/') return 2;
			if (op == '+' || op == '-') return 1;
			return 0;
		}

		/// <summary>
		/// 中缀式转逆波兰式（数为 decimal，运算符为 char，'~' 表示负号）
		/// </summary>
		private static ArrayList ToRPN(string expression)
		{
			ArrayList output = new ArrayList();
			Stack ops = new Stack();
			// True at the start, after '(' and after an operator. A '-' seen then is a negation;
			// any other operator there is an error.
			bool expectValue = true;
			int i = 0;
			while (i < expression.Length)
			{
				char c = expression[i];
				if (char.IsWhiteSpace(c))
				{
					i++;
				}
				else if (char.IsDigit(c) || c == '.')
				{
					int start = i;
					while (i < expression.Length && (char.IsDigit(expression[i]) || expression[i] == '.'))
					{
						i++;
					}
					output.Add(decimal.Parse(expression.Substring(start, i - start), CultureInfo.InvariantCulture));
					expectValue = false;
				}
				else if (c == '(')
				{
					ops.Push(c);
					i++;
					expectValue = true;
				}
				else if (c == ')')
				{
					while (ops.Count > 0 && (char)ops.Peek() != '(')
					{
						output.Add(ops.Pop());
					}
					if (ops.Count == 0)
					{
						throw new FormatException("表达式错误: " + expression);
					}
					ops.Pop();
					i++;
					expectValue = false;
				}
				else if (c == '+' || c == '-' || c == '*' || c == '/')
				{
					char op = (expectValue && c == '-') ? '~' : c;
					if (expectValue && op != '~')
					{
						throw new FormatException("表达式错误: " + expression);
					}
					// '~' pops nothing, so a negation after '*' waits for its operand: "2*-3"
					// becomes 2 3 ~ *.
					while (op != '~' && ops.Count > 0 && Priority((char)ops.Peek()) >= Priority(op))
					{
						output.Add(ops.Pop());
					}
					ops.Push(op);
					i++;
					expectValue = true;
				}
				else
				{
					throw new FormatException("表达式错误: " + expression);
				}
			}
			while (ops.Count > 0)
			{
				char op = (char)ops.Pop();
				if (op == '(')
				{
					throw new FormatException("表达式错误: " + expression);
				}
				output.Add(op);
			}
			return output;
		}
	}
}
