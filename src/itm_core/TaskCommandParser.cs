/*
 * Splits a command string into tokens. Spaces separate tokens outside quotes, a matching pair of
 * single or double quotes keeps spaces together, and the other quote kind is kept literally
 * inside. Each token is trimmed and empty tokens are dropped, so repeated spaces collapse. The
 * parse state lives in fields and is reset at the start of each call, so one instance must not
 * parse on two threads at once. Tracing the code, run 'a b' "c'd" gives run, a b and c'd.
 */
using System;
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class TaskCommandParser : ITaskCommandParser
    {
        private Boolean foundQuote;
        private Boolean foundDqote;
        private String tmpString;

        public List<String> parse(String theActionString)
        {
            if (theActionString == null)
            {
                return new List<String>();
            }

            reset();
            char[] charActionString = theActionString.ToCharArray();

            var parsedCommands = new List<String>(); 

            foreach (char charString in charActionString)
            {
                switch (charString)
                {
                    case '\'':
                        if (foundDqote)
                        {
                            // Inside double quotes, a single quote is ordinary text.
                            tmpString += charString;
                            break;
                        }
                        // A quote only closes a token when text has gathered. For example, ''
                        // yields no token and leaves the quote open. A quote that opens mid-word
                        // keeps the earlier text, so ab'c d' gives one token, abc d.
                        if (foundQuote && tmpStrNotEmpty())
                        {
                            parsedCommands.Add(tmpString.Trim());
                            reset();
                        }
                        else
                        {
                            foundQuote = true;
                        }
                        break;
                    case '"':
                        if (foundQuote)
                        {
                            tmpString += charString;
                            break;
                        }
                        if (foundDqote && tmpStrNotEmpty())
                        {
                            parsedCommands.Add(tmpString.Trim());
                            reset();
                        }
                        else
                        {
                            foundDqote = true;
                        }
                        break;
                    case ' ':
                        // Outside quotes with nothing gathered, the space is appended and later
                        // trimmed away, so leading or repeated spaces make no empty tokens.
                        if (!foundQuote && !foundDqote && tmpStrNotEmpty())
                        {
                            parsedCommands.Add(tmpString.Trim());
                            reset();
                        }
                        else
                        {
                            tmpString += charString;
                        }
                        break;
                    default:
                        tmpString += charString;
                        break;
                }
            }
            // Leftover text is emitted even if a quote was never closed, so 'abc gives abc.
            if (tmpStrNotEmpty())
            {
                parsedCommands.Add(tmpString.Trim());
            }

            return parsedCommands;
        }

        private void reset()
        {
            foundQuote = false;
            foundDqote = false;
            tmpString = "";
        }

        private Boolean tmpStrNotEmpty()
        {
            // Whitespace-only text counts as empty.
            return !tmpString.Trim().Equals("");
        }
    }
}
