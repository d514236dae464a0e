/*
 * Turns a line of calculator input into the space-separated postfix form that Calculator.calculate
 * evaluates. to_reverse_polish first guesses from the token layout whether the text is postfix
 * already, and if so returns it untouched; otherwise convert runs a shunting-yard pass. Both paths
 * share split_tokens for tokenising and precedence for classifying operators, and convert passes
 * any token that precedence does not know on as an operand.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Calculator
{
    class Parser
    {
        public Parser()
        {}

        /// <summary>
        /// Text judged to be postfix is returned exactly as given, spacing included, so an empty or
        /// blank string comes back unchanged and never reaches the empty check in convert.
        /// </summary>
        public string to_reverse_polish(string naturally_written)
        {

            if (reverse_polish( naturally_written))
            {
                return  naturally_written;
            }
            else
            {
              return convert(naturally_written);
            }

        }

        /// <summary>
        /// Treats text as postfix unless it holds a parenthesis, starts with sqrt, or has a binary
        /// operator right after the first operand once any ! tokens are skipped: "3 ! + 2" skips to
        /// "+" and counts as infix, while "2 3 4 + *" finds "3" and counts as postfix.
        /// </summary>
        private bool reverse_polish(string expression)
        {
          if ((expression.IndexOf("(") != -1) || (expression.IndexOf(")") != -1))
          {
            return false;
          }

          List<string> tokens = split_tokens(expression);
          // Index 1 is where infix puts its first operator; a ! after the first operand is stepped
          // over, so with "5 !" the index runs off the end and the text counts as postfix.
          int next = 1;

          while (next < tokens.Count && tokens[next] == "!")
          {
            ++next;
          }

          if ((tokens.Count > next && precedence(tokens[next]) > 0 && precedence(tokens[next]) < 4) || (tokens.Count > 0 && tokens[0] == "sqrt"))
          {
            return false;
          }
          return true;  
        
        }

        ////////////////////////////////////////////////////////////////
        // splits an expression into tokens, a parenthesis being one //
        // even where it touches what it encloses.                    //
        ////////////////////////////////////////////////////////////////
        private List<string> split_tokens(string expression)
        {
            string spaced = expression.Replace("(", " ( ").Replace(")", " ) ");

            return new List<string>(spaced.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }

        ////////////////////////////////////////////////////////////////
        // how tightly an operator binds its operands, 0 if the token //
        // is not an operator.                                        //
        ////////////////////////////////////////////////////////////////
        private int precedence(string token)
        {
            switch (token)
            {
                case "sqrt":
                case "!":
                    return 4;
                case "^":
                case "root":
                    return 3;
                case "*":
                case "/":
                case "%":
                    return 2;
                case "+":
                case "-":
                    return 1;
                default:
                    return 0;
            }
        }

        ////////////////////////////////////////////////////////////////////
        // converts a naturally written expression into RPN: operands go  //
        // straight to the output, operators wait on a stack until one    //
        // that binds less tightly, a closing parenthesis or the end.     //
        ////////////////////////////////////////////////////////////////////
        private string convert(string expression)
        {
            List<string> output = new List<string>();
            Stack operators = new Stack();

            foreach (string token in split_tokens(expression))
            {
                if (token == "(" || token == "sqrt")
                {
                    ////////////////////////////////////////////////
                    // sqrt is written before its operand, so it //
                    // takes nothing off the stack.               //
                    ////////////////////////////////////////////////
                    operators.Push(token);
                }
                else if (token == ")")
                {
                    while (operators.Count != 0 && (string)operators.Peek() != "(")
                    {
                        output.Add((string)operators.Pop());
                    }

                    if (operators.Count == 0)
                    {
                        throw new ArgumentException("Unmatched ) in expression.");
                    }

                    operators.Pop();
                }
                else if (precedence(token) > 0)
                {
                    // Popping on equal precedence makes operators of one level group from the
                    // left, ^ and root included, so "10 - 4 - 3" gives "10 4 - 3 -"; "(" has
                    // precedence 0, so the loop always halts at an open parenthesis.
                    while (operators.Count != 0 && precedence((string)operators.Peek()) >= precedence(token))
                    {
                        output.Add((string)operators.Pop());
                    }

                    // A ! pushed here outranks every operator, so the next operator pops it at
                    // once: "3 ! + 2" puts out "3 !" before "2 +".
                    operators.Push(token);
                }
                else
                {
                    output.Add(token);
                }
            }

            while (operators.Count != 0)
            {
                string symbol = (string)operators.Pop();

                if (symbol == "(")
                {
                    throw new ArgumentException("Unmatched ( in expression.");
                }

                output.Add(symbol);
            }

            // Reached by input such as "()", whose tokens cancel out and leave nothing to
            // evaluate.
            if (output.Count == 0)
            {
                throw new ArgumentException("Expression is empty.");
            }

            return String.Join(" ", output);
        }

    }
}
