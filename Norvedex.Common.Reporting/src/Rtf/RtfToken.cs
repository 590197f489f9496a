using System;
using System.Linq;
using System.Text;

namespace Norvedex.Common.Reporting.Rtf
{
    /// <summary>
    ///    Type of an RTF token
    /// </summary>
    public enum TOKEN_TYPE
    {
        /// <summary>
        /// Values are not consecutive: GROUP_END is 8 rather than 6.
        /// </summary>
        NONE = 0,
        KEYWORD = 1,
        CONTROL = 2,
        TEXT = 3,
        EOF = 4,
        GROUP_START = 5,
        GROUP_END = 8
    }

    /// <summary>
    ///    RtfToken
    ///    -4.3
    /// </summary>
    public class RtfToken
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RtfToken()
        {
            this.type = TOKEN_TYPE.NONE;
            this.key = "";
            this.hasParam = false;
            this.param = 0;

        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RtfToken(string comment)
        {
            this.type = TOKEN_TYPE.TEXT;
            this.key = comment;
            this.hasParam = false;
            this.param = 0;

        }

        /// <summary>
        /// Type of the current token
        /// </summary>
        public TOKEN_TYPE type;

        /// <summary>
        /// The keyword of the current token
        /// </summary>
        public string key;

        /// <summary>
        /// Indicates if the current token has a parameter
        /// </summary>
        public Boolean hasParam;

        /// <summary>
        /// value parameter for the current token
        /// </summary>
        public int param;
    }

    /// <summary>
    ///    RtfLex
    ///    1.21
    /// </summary>
    internal class RtfLex
    {

        private System.IO.TextReader rtf = null;

        //declare constants for valid char values
        private const int EOF = -1;

        //constructor
        public RtfLex(System.IO.StreamReader rtffile)
        {
            //load the rtf file in the text reader
            this.rtf = rtffile;

        }
        public RtfLex(System.IO.StringReader rtftext)
        {
            //load the rtf file in the text reader
            this.rtf = rtftext;

        }

        //public methods
        public RtfToken nextToken()
        {
            // A fresh token of type NONE is built on every call, so tokens are never shared
            // between calls.
            RtfToken rtftoken = new RtfToken();
            int c = rtf.Read();

            //parse the file for special chars and ignore them
            while ((c == 13) || (c == 10) || (c == 9) || (c == 0))
            {
                c = rtf.Read();
            }

            //check if we reached the end
            if (c == EOF) { rtftoken.type = TOKEN_TYPE.EOF; return (rtftoken); }

            //parse the token
            switch (c)
            {
                case '{':
                    {
                        rtftoken.type = TOKEN_TYPE.GROUP_START;
                        break;
                    }

                case '}':
                    {
                        rtftoken.type = TOKEN_TYPE.GROUP_END;
                        break;
                    }

                case '\\':
                    {
                        this.parseKeyword(rtftoken);
                        break;
                    }

                default:
                    {
                        rtftoken.type = TOKEN_TYPE.TEXT;
                        this.parseText(c, rtftoken);
                        break;
                    }
            }

            //return the parsed token
            return rtftoken;
        }

        //private methods
        private void parseKeyword(RtfToken token)
        {
            //system declarations
            string key = "";
            string valuek = "";
            int value = 0;
            int c;
            bool minus = false;

            //get next character
            c = rtf.Peek();

            //handle the case of a control character
            if (!(this.isLetter(c)))
            {
                // Any non-letter after a backslash becomes a one-character CONTROL token, for
                // example \{ or \~.
                rtf.Read();
                token.type = TOKEN_TYPE.CONTROL;
                token.key = ((char)c).ToString();
                if (token.key == "'")
                {
                    // Reads one hex digit and a second one only when it is valid; example \'e9
                    // gives param 233. A first character that is not hex makes Convert.ToInt32
                    // throw.
                    string hexValue = "";
                    hexValue += (char)rtf.Read();
                    char currentChar = Char.ToUpper((char)rtf.Peek());
                    if (currentChar >= '0' && currentChar <= '9' || currentChar >= 'A' && currentChar <= 'F')
                    {
                        hexValue += (char)rtf.Read();
                    }
                    token.hasParam = true;
                    token.param = Convert.ToInt32(hexValue, 16);

                }
                return;
            }

            //run forward to read the word
            c = rtf.Peek();
            while (this.isLetter(c))
            {
                rtf.Read();
                key = key + ((char)c);
                c = rtf.Peek();
            }
            token.type = TOKEN_TYPE.KEYWORD;
            token.key = key;

            //handle the case of a numeric parameter
            if ((this.isDigit(c)) || (c == '-'))
            {
                token.hasParam = true;
                // A lone "-" with no digits leaves valuek empty, and Convert.ToInt32 then throws a
                // FormatException.
                if (c == '-') { minus = true; rtf.Read(); }
                c = rtf.Peek();
                while (this.isDigit(c))
                {
                    rtf.Read();
                    valuek = valuek + ((char)c);
                    c = rtf.Peek();
                }
                // Digit runs above int.MaxValue throw an OverflowException.
                value = Convert.ToInt32(valuek);
                if (minus) { value = (-value); }
                token.param = value;
            }

            //skip a single space char.
            if (c == 32)
            {
                rtf.Read();
            }

        }

        /// <summary>
        /// Text runs until the next backslash, brace or end of input; embedded CR and LF characters
        /// are removed, while tabs are kept.
        /// </summary>
        private void parseText(int car, RtfToken token)
        {
            //system declarations
            int c = car;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append((char)c);
            c = rtf.Peek();
            while ((c != '\\') && (c != '}') && (c != '{') && (c != EOF))
            {
                rtf.Read();
                switch (c)
                {
                    case 10 /* LF */:
                        break;
                    case 13 /* CR */:
                        break;
                    default:
                        sb.Append((char)c);
                        break;
                }
                c = rtf.Peek();
            }
            token.key = sb.ToString();
            return;
        }

        private bool isLower(int c)
        {
            return ((c >= 'a') && (c <= 'z')) ? true : false;
        }

        private bool isUpper(int c)
        {
            return ((c >= 'A') && (c <= 'Z')) ? true : false;
        }

        private bool isLetter(int c)
        {
            return (this.isLower(c) || this.isUpper(c)) ? true : false;
        }

        private bool isDigit(int c)
        {
            return ((c >= '0') && (c <= '9')) ? true : false;
        }


    }
}
