/*
 * Runs the interactive prompt. It prints the help text, then reads lines until it gets a blank
 * line or end of input. Every other line goes through Parser.to_reverse_polish and
 * Calculator.calculate, and the answer is printed. One Calculator and one Parser serve every line,
 * and an exception of the four caught types is reported by its message before the prompt returns.
 */
using System;

namespace Calculator
{
    class Run
    {
        private static void print_help()
        {
            string help_text =
            @"
This is a command line prompt calculator.

It works in Reverse Polish Notation, so the operators are after their input,
see http://en.wikipedia.org/wiki/Reverse_Polish_notation for more information.

Supported Operators:

  Binary Operators:
    +    : Addition.
    -    : Subtraction. 
    *    : Multiplication.
    /    : Division.
    %    : Modular arithmetic.
    ^    : Power of.
    root : Root, e.g 8 3 root returns the 3rd root of 8.

  Unary Operators:
    sqrt : Square root.
    !    : Factorial.

The program can be exited by entering a blank line. 

This help text can be brought up at any time by typing; ?, h, or help.
 ";

            Console.WriteLine(help_text);
        }
        static void Main()
        {
            print_help();

            Calculator calculator = new Calculator();
            Parser parser = new Parser();

            while (true)
            {
                Console.Write(">> ");
                string input = Console.ReadLine();

                // Console.ReadLine returns null once input ends, so this check also ends a piped
                // session.
                if (String.IsNullOrEmpty(input))
                {
                    Console.WriteLine("");
                    return;
                }

                // Help words are matched exactly, so with surrounding spaces they go to the parser
                // instead.
                if (input == "help" || input == "h" || input == "?")
                {
                    print_help();
                    continue;
                }

                double answer = 0;

                try
                {
                    answer = calculator.calculate(parser.to_reverse_polish(input));
                    Console.WriteLine("   " + answer);
                }
                catch (ArgumentException ae)
                {
                    Console.WriteLine(ae.Message);
                }
                catch (InvalidCastException ice)
                {
                    Console.WriteLine(ice.Message);
                }
                catch (DivideByZeroException dbze)
                {
                    // Comes from % with a zero divisor, since % truncates to int; / works on
                    // doubles and does not throw.
                    Console.WriteLine(dbze.Message);
                }
                catch (InvalidOperationException ioe)
                {
                    // Stack.Pop throws this on an empty stack, as when a line holds only spaces:
                    // no tokens reach calculate, and its first pop finds nothing.
                    Console.WriteLine(ioe.Message);
                }
            }
        }
    }
}
