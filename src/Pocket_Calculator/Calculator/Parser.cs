using System;

namespace Calculator
{
    class Parser
    {
        public Parser()
        {}

        public string to_reverse_polish(string naturally_written)
        {

            if (reverse_polish( naturally_written))
            {
                return  naturally_written;
            }
            else
            {
              return "";
            }

        }

        private bool reverse_polish(string expression)
        {
          if ((expression.IndexOf("(") != -1) || (expression.IndexOf(")") != -1))
          {
            return false;
          }
          return true;  
        
        }

    }
}
