/*
 * Builds parse errors whose message starts with "Line L:C:" and whose lineNumber field holds the
 * same one-based line; one factory lists the expected token types, the other takes a free-form
 * message.
 */
using System;

namespace Yarn
{
    [System.Serializable]
    class ParseException : Exception
    {
        /// <summary>
        /// Stored one-based, matching the line printed in the message.
        /// </summary>
        internal int lineNumber;

        internal ParseException(string message) : base(message)
        {
        }

        internal static ParseException Make(Token foundToken, params TokenType[] expectedTypes)
        {
            int lineNumber = foundToken.lineNumber + 1;

            System.Collections.Generic.List<string> expected = new System.Collections.Generic.List<string>();
            foreach (TokenType e in expectedTypes)
            {
                expected.Add(e.ToString());
            }

            // Two expected types A and B give "A,B"; no expected types give an empty string.
            string expectString = string.Join(",", expected.ToArray());

            string msg = string.Format("Line {0}:{1}: Expected {2}, but found {3}",
                lineNumber,
                foundToken.columnNumber,
                expectString,
                foundToken.type.ToString());

            return new ParseException(msg)
            {
                lineNumber = lineNumber
            };
        }

        internal static ParseException Make(Token mostRecentToken, string message)
        {
            int lineNumber = mostRecentToken.lineNumber + 1;
            string msg = string.Format("Line {0}:{1}: {2}", lineNumber, mostRecentToken.columnNumber, message);
            return new ParseException(msg)
            {
                lineNumber = lineNumber
            };
        }
    }

}
