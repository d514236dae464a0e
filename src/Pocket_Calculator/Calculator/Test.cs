/*
 * Runs a console self-check of the calculator. Each test method builds a fresh Calculator or
 * Parser, feeds it fixed expressions and passes the boolean outcome and a label to test, which
 * prints PASSED or FAILED. The calculator tests pass postfix strings straight to calculate, while
 * the last two methods check only the text that Parser.to_reverse_polish produces. run_tests calls
 * the tests in a fixed order, and no test reads state that another one left behind.
 */
using System;

namespace Calculator
{
    class Test
    {
        public Test()
        { }

        private void test_addition()
        {
            print_banner("Testing addition");
            Calculator tester = new Calculator();

            double val = tester.calculate("5 4 +");
            test(val == 9, "5 + 4 == 9");

            val = tester.calculate("5 4.5 +");
            test(val == 9.5, "5 + 4.5 == 9.5");


            // Results are compared with exact double equality, so the expected literal must match
            // the computed double bit for bit.
            val = tester.calculate("5.21 4.7 +");
            test(val == 9.91, "5.21 + 4.7 == 9.91");

        }

        private void test_subtraction()
        {
            print_banner("Testing subtraction");
            Calculator tester = new Calculator();

            double val = tester.calculate("4 3 -");
            test(val == 1, "4 - 3 == 1");

            val = tester.calculate("3 4 -");
            test(val == -1, "3 - 4 == -1");

        }

        private void test_multiplication()
        {
            print_banner("Testing multiplication");
            Calculator tester = new Calculator();

            double val = tester.calculate("4 3 *");
            test(val == 12, "4 * 3 == 12");

            val = tester.calculate("0.5 2 *");
            test(val == 1, "0.5 * 2 == 1");

            // The minus sign stays part of the number token, so "-2" is read as a negative operand
            // and not as subtraction.
            val = tester.calculate("7 -2 *");
            test(val == -14, "7 * -2 == -14");

        }

        private void test_division()
        {
            print_banner("Testing division");
            Calculator tester = new Calculator();

            double val = tester.calculate("8 2 /");
            test(val == 4, "8 / 2 == 4");

            val = tester.calculate("1 2 /");
            test(val == 0.5, "1 / 2 == 0.5");

            val = tester.calculate("8 -2 /");
            test(val == -4, "8 / -2 == -4");

        }

        private void test_modulo()
        {
            print_banner("Testing modulo");
            Calculator tester = new Calculator();

            // % truncates both operands to int before taking the remainder.
            double val = tester.calculate("5 3 %");
            test(val == 2, "5 mod 3 is 2");
        }

        private void test_power()
        {
            print_banner("Testing power");
            Calculator tester = new Calculator();

            double val = tester.calculate("2 3 ^");
            test(val == 8, "2 ^ 3 == 8");
        }

        private void test_root()
        {
            print_banner("Testing taking roots");
            Calculator tester = new Calculator();

            double val = tester.calculate("4 2 root");
            test(val == 2, "4 root 2 == 2");

            val = tester.calculate("16 4 root");
            test(val == 2, "16 root 4 == 2");

            // root raises to the power 1 / n, so a root of 0.5 gives 8 ^ 2 = 64; for -8, Math.Pow
            // with a negative base and the exponent 1/3 gives NaN.
            val = tester.calculate("8 0.5 root");
            test(val == 64, "8 root 0.5 == 64");

            val = tester.calculate("-8 3 root");
            test(Double.IsNaN(val), "-8 root 3 == NaN");

        }

        private void test_square_root()
        {
            print_banner("Testing square roots");
            Calculator tester = new Calculator();

            // sqrt is unary: the failed attempt to read it as a second operand leaves it on the
            // stack for unary_operator.
            double val = tester.calculate("4 sqrt");
            test(val == 2, "sqrt 4 == 2");

            val = tester.calculate("2 sqrt");
            test(val == 1.4142135623730951, "sqrt 2 = 1.4142135623730951");
        }

        private void test_factorial()
        {
            print_banner("Testing factorials");
            Calculator tester = new Calculator();

            double val = tester.calculate("5 !");
            test(val == 120, "5 ! == 120");

            val = tester.calculate("50 !");
            test(val == 3.0414093201713376E+64, "50 ! == 3.04140932017134E+64");

            // ! truncates its operand to int, so 2.3 is taken as 2 and 2! = 2.
            val = tester.calculate("2.3 !");
            test(val == 2.0, "2.3 ! == 2 ! == 2");
        }

        private void test_multiple_commands()
        {
            print_banner("Testing multiple commands at once");
            Calculator tester = new Calculator();

            // Each result meets the next operand and operator in turn: 150, 5, 100, 20, then 20 %
            // 6 = 2, 2 ^ 4 = 16, 16 root 2 = 4, and finally sqrt 4 = 2.
            double val = tester.calculate("100 50 + 145 - 20 * 5 / 6 % 4 ^ 2 root sqrt");
            test(val == 2, "(((((((((100 + 50) - 145) * 20) / 5) % 6) ^ 4) 2nd root) sqrt) !) == 2");
        }

        private void test_waiting_operands()
        {
            print_banner("Testing operands that wait for a later operator");
            Calculator tester = new Calculator();

            // calculate parks 5 on its waiting stack because "2", not a binary operator, follows
            // "5 1". After 1 + 2 = 3 it puts 5 back on top and parks it again for 3 * 4 = 12. Then
            // 5 + 12 = 17 and 17 - 3 = 14.
            double val = tester.calculate("5 1 2 + 4 * + 3 -");
            test(val == 14, "5 + ((1 + 2) * 4) - 3 == 14");

            // sqrt is not a binary symbol, so 2 waits while sqrt 3 is taken, then comes back
            // before the result for the addition.
            val = tester.calculate("2 3 sqrt +");
            test(val == 2 + Math.Sqrt(3), "2 + sqrt 3 == 3.732050807568877");

            // With a single token the loop never runs, and that token is read straight back as the
            // answer.
            val = tester.calculate("5");
            test(val == 5, "5 on its own == 5");
        }

        public void test_one_operator()
        {
            print_banner("Testing parsing one operation");
            Parser parser = new Parser();
            string ans = parser.to_reverse_polish("3 + 4");
            test(ans == "3 4 +", "3 + 4 parsed properly.");
        }

        private void test_precedence_and_parentheses()
        {
            print_banner("Testing parsing precedence and parentheses");
            Parser parser = new Parser();

            string ans = parser.to_reverse_polish("(1 + 2) * 3");
            test(ans == "1 2 + 3 *", "(1 + 2) * 3 parsed properly.");

            ans = parser.to_reverse_polish("1 + 2 * 3");
            test(ans == "1 2 3 * +", "1 + 2 * 3 parsed properly.");

            ans = parser.to_reverse_polish("10 - 4 - 3");
            test(ans == "10 4 - 3 -", "10 - 4 - 3 groups from the left.");

            ans = parser.to_reverse_polish("sqrt 16 + 1");
            test(ans == "16 sqrt 1 +", "sqrt 16 + 1 parsed properly.");

            ans = parser.to_reverse_polish("3 ! + 2");
            test(ans == "3 ! 2 +", "3 ! + 2 parsed properly.");

            // Neither input has a binary operator in the position the parser checks, so both must
            // come back exactly as given.
            ans = parser.to_reverse_polish("2 3 4 + *");
            test(ans == "2 3 4 + *", "2 3 4 + * is RPN already, unchanged.");

            ans = parser.to_reverse_polish("5 !");
            test(ans == "5 !", "5 ! is RPN already, unchanged.");
        }

        public void run_tests()
        {
            test_addition();
            test_subtraction();
            test_multiplication();
            test_division();
            test_modulo();
            test_power();
            test_root();
            test_square_root();
            test_factorial();
            test_multiple_commands();
            test_waiting_operands();
            test_one_operator();
            test_precedence_and_parentheses();
        }

        private void print_banner(string message)
        {
            for (int i = 0; i < 80; ++i)
            {
                Console.Write("=");
            }

            Console.WriteLine("");
            Console.WriteLine(message);

            for (int i = 0; i < 80; ++i)
            {
                Console.Write("=");
            }

            Console.WriteLine("");
        }


        /// <summary>
        /// Debug.Assert(false) only takes effect in builds with DEBUG defined; without it a failure
        /// is only printed and the remaining tests still run.
        /// </summary>
        private void test(bool value, string message)
        {

            Console.WriteLine("");
            if (value)
            {
                Console.WriteLine("PASSED: " + message);
            }
            else
            {
                Console.WriteLine("FAILED: " + message);
                System.Diagnostics.Debug.Assert(false);
            }
            Console.WriteLine("");

        }

        static void Main()
        {
            Test tests = new Test();
            tests.run_tests();
        }
    }
}
