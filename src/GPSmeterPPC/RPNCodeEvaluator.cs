/*
 * Computes a five-digit code string from a key string by running a caller-supplied RPN template
 * once per character. CalculateCode puts the position, character code and running key into the
 * template. RPN_EvalRPN splits it into tokens and evaluates them on a stack with the operator
 * tables and the two Eval helpers. TrimOverUnderFlow folds each result into 0 to 65536 before it
 * becomes the next key, and the class keeps no state between calls.
 */
using System;
using System.Collections;

namespace GPSmeterPPC
{
	/// <summary>
	/// Class to evaluate an RPN code string.
	/// </summary>
	public sealed class RPNCodeEvaluator
	{
		// -- Private declarations.
		
		private static bool RPN_IsTwoValueOperator(string op) {
			// Only these exact symbols count as binary operators; any other token, including > and
			// <, falls through to integer parsing in RPN_EvalRPN.
			switch (op)
			{
				case "*":  return true;
				case "+":  return true;
				case "-":  return true;
				case "/":  return true;
				case "%":  return true;
				case "&&": return true;
				case "||": return true;
				case "==": return true;
				case ">=": return true;
				case "<=": return true;
				case "<<": return true;
				case ">>": return true;
				case "&":  return true;
				case "|":  return true;
				case "!=": return true;
				case "^":  return true;
			}
			return false;
		}

		private static bool RPN_IsOneValueOperator(string op) {
			switch (op)
			{
				case "!": return true;
				case "~": return true;
			}
			return false;
		}

		/// <summary>
		/// val1 is the deeper stack value and val2 the top one, so non-commutative operators read
		/// left to right: for 7 2 - the pops give val2 2 and val1 7, and the result is 5.
		/// </summary>
		private static int RPN_Eval(int val1, int val2, string op) {
			switch (op)
			{
				case "+":  return val1 + val2;
				case "-":  return val1 - val2;
				case "*":  return val1 * val2;
				case "/":  return val1 / val2;
				case "%":  return val1 % val2;
				case "&&": return (bool.Parse(""+val1) && bool.Parse(""+val2)) ? 1 : 0;
				case "||": return (bool.Parse(""+val1) || bool.Parse(""+val2)) ? 1 : 0;
				case "==": return (val1 == val2) ? 1 : 0;
				case ">=": return (val1 >= val2) ? 1 : 0;
				case "<=": return (val1 <= val2) ? 1 : 0;
				case "<<": return val1 << val2;
				case ">>": return val1 >> val2;
				case "&":  return val1 & val2;
				case "|":  return val1 | val2;
				case "!=": return (val1 != val2) ? 1 : 0;
				case "^":  return val1 ^ val2;
			}
			return 0;
		}

		private static int RPN_SingleEval(int val, string op) {
			switch (op)
			{
				case "!":  return (bool.Parse(""+val) ? 0 : 1);
				case "~":  return ~val;
			}
			return 0;
		}

		private static int RPN_EvalRPN( string rpn )
		{
		   // The appended space makes every token, the last included, end in a space, so IndexOf
		   // always finds one; tokens must be separated by exactly one space, since an empty token
		   // reaches int.Parse, which throws.
		   rpn = rpn.Trim() + " ";
		   string op = "";
		   int val = 0;
		   Stack stk = new Stack();
		   while (rpn.Length != 0)
		   {
		      op = rpn.Substring(0, rpn.IndexOf(" "));
		      if (RPN_IsTwoValueOperator(op))
		      {
                 int val2 = (int)stk.Pop();
				 int val1 = (int)stk.Pop();

		         val = RPN_Eval(val1, val2, op);

		         stk.Push(val);
		      }
		      else if (RPN_IsOneValueOperator(op))
		      {
		         int val1 = (int)stk.Pop();
				 val = RPN_SingleEval(val1, op);
				 stk.Push(val);
				}
              else stk.Push( int.Parse(op) );

		      // next token:
		      rpn = rpn.Substring( rpn.IndexOf(" ")+1 );
		   }
		   return (int)stk.Pop();
		}		
		
		private static int Char2ASCII(char val) {
			return val;
		}

		/// <summary>
		/// Brings a value into 0 to 65536 in steps of 65536: 70000 becomes 4464, -5 becomes 65531,
		/// and 65536 itself stays because only larger values are reduced.
		/// </summary>
		private static double TrimOverUnderFlow( double key ) {
				if (key > (1<<16))
					while (key > ( 1<<16 ))
						key -= ( 1<<16 );

				if (key < 0)
					while (key < 0)
						key += ( 1<<16 );

 			return key;
		}
		
		/// <summary> 
		/// This method calculates the registration code. It sets up a RPN string, that is evaluated by RPN_EvalRPN().
		/// </summary> 
		public static string CalculateCode( string keyval, string RPNstring )
		{
			// max. Code-Size == 10
			if (keyval.Length > 10) keyval = keyval.Substring(0, 5) + keyval.Substring(keyval.Length-5);

			string lokRPNstring = "";
			double key = 0;

			// Each pass replaces i with the position, c with the character code and key with the
			// previous result, then evaluates; key starts at 0, so an empty keyval yields 00000.
			for (int bytepos=0; bytepos<keyval.Length; bytepos++) {
				int val = Char2ASCII(keyval[bytepos]);
			    lokRPNstring = RPNstring.Replace("i",""+bytepos);
				lokRPNstring = lokRPNstring.Replace("c", ""+val);
				lokRPNstring = lokRPNstring.Replace("key", ""+key);
				key = TrimOverUnderFlow(RPN_EvalRPN(lokRPNstring));
			}
			
			// Left-pads with zeros to five digits: key 4464 gives 000004464, cut to 04464, and the
			// largest key, 65536, still fits.
			lokRPNstring = "00000"+key;
			lokRPNstring = lokRPNstring.Substring(lokRPNstring.Length-5);
			
            return lokRPNstring;
		}
	}

}
