using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

namespace Calculator
{
    /// <summary>
    /// Evaluates space-separated RPN using one stack that holds both tokens (strings) and
    /// intermediate results (doubles).
    /// </summary>
    class Calculator
    {
        public Calculator()
        {}

        /// <summary>
        /// Decides whether the token after two operands consumes both of them. sqrt and "!" are
        /// absent because they take one operand.
        /// </summary>
        private static readonly string[] binary_symbols = { "+", "-", "*", "/", "%", "^", "root" };

        /////////////////////////////////////////////////////////////////////////
        // converts a string value into a double, returning true on success. //
        /////////////////////////////////////////////////////////////////////////
        private bool convert_to_double(string value, out double ret_val)
        {
            bool success = true;
            double temp = 0;

            ret_val = Convert.ToDouble(value);
            ret_val = temp;

            return success;
        }

        /////////////////////////////////////////////////////////
        // pops the value of the stack and returns it as a double. //
        /////////////////////////////////////////////////////////
        private double pop_double(Stack stack)
        {
            object tmp_ref = stack.Pop();
            double result = 0.0d;

            if (tmp_ref is double)
            {
                result = (double)tmp_ref;
            }

            if (tmp_ref is string)
            {
                try
                {
                    result = Convert.ToDouble((string)tmp_ref);
                }
                catch (FormatException)
                {
                    throw new InvalidCastException(tmp_ref + " is not a number.");
                }
            }

            return result;
        }

        /////////////////////////////////////////////////////////
        // pops the value of the stack and returns it as a double. //
        /////////////////////////////////////////////////////////
        private bool pop_double(Stack stack, out double ret_val)
        {
            // Unlike the one-argument overload, this puts a non-numeric token back instead of
            // throwing. The caller can then read it as the operator for the operand it already
            // holds.
            object tmp_ref = stack.Pop();
            double result = 0.0d;
            bool success = true;

            if (tmp_ref is double)
            {
                result = (double)tmp_ref;
            }

            if (tmp_ref is string)
            {
                try
                {
                    result = Convert.ToDouble((string)tmp_ref);
                }
                catch (FormatException)
                {
                    success = false;

                    // push it back if it's not convertable.
                    stack.Push(tmp_ref);
                }
            }

            ret_val = result;

            return success;
        }


        /////////////////////////////////////////////////////////
        // pops a symbol off of the stack and returns it as a string. //
        /////////////////////////////////////////////////////////
        private string pop_symbol(Stack stack)
        {
            // A result double in operator position fails the string cast, and the new message
            // names the value.
            object sym = stack.Pop();
            string return_val = null;

            try
            {
                return_val = (string)sym;
            }
            catch (InvalidCastException)
            {
                throw new InvalidCastException(sym + " is not a symbol.");
            }

            return return_val;
        }

        //////////////////////////////////////////////////
        // takes an operator off a stack and returns the value  //
        // when applied to var_1.                            //
        //////////////////////////////////////////////////
        private void unary_operator(double var_1, Stack stack)
        {
            string symbol = pop_symbol(stack);
            double return_val = 0;

            switch (symbol)
            {
                case "sqrt":
                    return_val = Math.Sqrt(var_1);
                    break;
                case "!":
                    // The cast truncates toward zero, so 2.3 becomes 2. factorial gives 1 for
                    // anything below 2, negatives included.
                    return_val = factorial((int)var_1);
                    break;
                default:
                    throw new ArgumentException("Invalid operator " + symbol + " used.");
            }

            stack.Push(return_val);
        }

        //////////////////////////////////////////////////////////
        // takes an operator off a stack and returns the value  //
        // when applied to var_1 and var_2.                     //
        //////////////////////////////////////////////////////////
        private void binary_operator(double var_1, double var_2, Stack stack)
        {
            // var_1 is the operand written first: "3 4 -" gives 3 - 4 = -1.
            string symbol = pop_symbol(stack);
            double return_val = 0;

            switch (symbol)
            {
                case "+":
                    return_val = var_1 + var_2;
                    break;
                case "-":
                    return_val = var_1 - var_2;
                    break;
                case "*":
                    return_val = var_1 * var_2;
                    break;
                case "/":
                    // Double division never throws: 1 / 0 is infinity and 0 / 0 is NaN.
                    return_val = var_1 / var_2;
                    break;
                case "%":
                    // Both sides are truncated to int, so 5.9 % 3 is 2. A right side that
                    // truncates to 0 throws DivideByZeroException, which Run catches.
                    return_val = ((int)var_1) % ((int)var_2);
                    break;
                case "^":
                    return_val = Math.Pow(var_1, var_2);
                    break;
                case "root":
                    // Raises to the reciprocal: 8 3 root is 8 ^ (1 / 3) = 2. A negative base gives
                    // NaN.
                    return_val = Math.Pow(var_1, 1 / var_2);
                    break;
                default:

                    throw new ArgumentException("Invalid operator " + symbol + " used.");
            }

            stack.Push(return_val);
        }

        ///////////////////////////////////////////////////
        // calculates the factorial of a given integer. //
        ///////////////////////////////////////////////////
        private double factorial(int n)
        {
            // Accumulates in a double, so results beyond 170! become positive infinity.
            double i = 1;

            for (double j = 2; j <= n; ++j)
            {
                i *= j;
            }

            return i;
        }

        ////////////////////////////////
        // calculate the value of a RPN expression.  //
        // test case: "3.57 10 + 20 * 7 /"  //
        ////////////////////////////////
        public double calculate(string RPN_expression)
        {
            ////////////////////////////
            // parse the expression into tokens //
            ////////////////////////////
            Debug.Assert((!String.IsNullOrEmpty(RPN_expression)), "Expression is null or empty.");

            // Splits on single spaces only. Tabs are not separators.
            string[] tokens = RPN_expression.Split(' ');
            List<string> token_list = new List<string>();

            foreach (string s in tokens)
            {
                if (!String.IsNullOrEmpty(s))
                {
                    token_list.Add(s);
                }
            }

            //////////////////////////////////////////////////////////////////
            // Reverse the list so that we can get the tokens in order as //
            // stack.Pop() returns the item most recently added.                   //
            // Then create a new stack with the token list.                   //
            //////////////////////////////////////////////////////////////////
            token_list.Reverse();
            Stack stack = new Stack(token_list);
            // Holds operands whose operator comes later. Each one goes back on top of the next
            // result, so it stays the left operand.
            Stack waiting = new Stack();


            ////////////////////////////////////////
            // run through the stack until there is only 1 //
            // item on it.                                //
            ////////////////////////////////////////
            while (stack.Count != 1)
            {

                /////////////////////////////////
                // get the top two doubles off the stack //
                /////////////////////////////////
                double val_1 = pop_double(stack);
                double val_2 = 0;

                // Fails when the second item is an operator, which is then left on top for
                // unary_operator to pop.
                bool two_doubles_present = pop_double(stack, out val_2);

                //////////////////////////////////////////////////////////////////
                // unless a binary operator comes next, val_1 waits for a later //
                // operator and the next operand is looked at in its place.     //
                //////////////////////////////////////////////////////////////////
                if (two_doubles_present && stack.Count != 0 && Array.IndexOf(binary_symbols, stack.Peek()) == -1)
                {
                    waiting.Push(val_1);
                    stack.Push(val_2);
                    continue;
                }

                ////////////////////////////
                // do the appropriate computation //
                ////////////////////////////
                if (two_doubles_present)
                {
                    // If the stack ran out after two operands, as in "1 2", pop_symbol throws
                    // InvalidOperationException from the empty Pop.
                    binary_operator(val_1, val_2, stack);
                }
                else
                {
                    unary_operator(val_1, stack);
                }

                ////////////////////////////////////////////////////
                // a waiting operand goes back before the result. //
                ////////////////////////////////////////////////////
                if (waiting.Count != 0)
                {
                    // Waiting operands return most recent first, one per operation. In "1 2 3 4 +
                    // + +", 1 and 2 wait; 3 + 4 = 7 brings back 2, 2 + 7 = 9 brings back 1, giving
                    // 10.
                    stack.Push(waiting.Pop());
                }
            }

            // The last item can still be a string when the input was a single token, so it goes
            // through pop_double. With no tokens at all, the first Pop in the loop throws
            // InvalidOperationException.
            return pop_double(stack);
        }
    }
}
