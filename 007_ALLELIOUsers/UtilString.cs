/*
 * Small static helpers for strings: counting substrings, removing control characters, uppercasing
 * the first character and counting the digits of an int.
 */
using System;
using System.Collections;

namespace Belmebex.GlobalUtil {

    public class UtilString {

        private UtilString() {
            
        }
    

        /// <summary>
        /// Matches do not overlap, because the search resumes after each match: "aaaa" with "aa"
        /// gives 2. An empty input or search string gives 0.
        /// </summary>
        public static int CountOccurences(string str, string searchStr) {
          int countOccurences = 0;
          int index = 0;

          if(str.Length == 0 || searchStr.Length == 0) {
            return 0;
          }

          do {
            index = str.IndexOf(searchStr, index);

            if(index >= 0) {
              countOccurences++;

              index = index + searchStr.Length;
            }
          }
          while(index >= 0);

          return (countOccurences);
        }

        /// <summary>
        /// Anything char.IsControl accepts is removed, including tabs and line breaks.
        /// </summary>
        public static string CleanStringFromControlChars(string input) {
          char[] charArray = input.ToCharArray();
          System.Collections.ArrayList b = new System.Collections.ArrayList();

          for (int i = 0; i < charArray.Length; i++) { 
            char wel = charArray[i]; 

            if (!char.IsControl(wel)) {
              b.Add(wel);
            }
          }

          charArray = new char[b.Count];
          b.CopyTo(charArray);
          return (new string(charArray));
        }

        public static string ConvertString(string input, bool firstCharToUpper) {
          string text2 = input;

          if(firstCharToUpper && text2.Length > 0) {
            // Only the first character changes, using the current culture's ToUpper; the rest is
            // left as it is.
            text2 = text2[0].ToString().ToUpper() + text2.Substring(1);
          }

          return text2;
        }

        public static int CalcDigitCount(int input) {
          // The length of the text is counted, so the minus sign counts too: -42 gives 3.
          string inputString = input.ToString();
          return inputString.Length;
        }
    }

}
