using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace CommandLine.Utility {
    /// <summary>
    /// Arguments class
    /// </summary>
    public class Arguments {
        // Variables

        /// <summary>
        /// Holds the Raw Arguments
        /// </summary>
        private readonly StringDictionary _parameters;

        /// <summary>
        /// Retrieve a parameter value if it exists
        /// </summary>
        /// <param name="param">Name of the parameter</param>
        public string this[string param] {
            // StringDictionary stores keys in lower case and looks them up case-insensitively, so
            // "LN", "ln" and "Ln" all find the same value. A missing key yields null, not an
            // exception.
            get { return (_parameters[param]); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Arguments(string[] args) {
            // Initialize Variables
            _parameters = new StringDictionary();

            // Splits on a leading "-", "--" or "/" and on the first "=" or ":". The count of 3
            // leaves any later ":" or "=" inside the value, so "/p:a:b" gives "", "p", "a:b".
            // A token without that leading switch is a value and is not split.
            var spliter = new Regex(@"^-{1,2}|^/|=|:",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // Strips at most one quote character from each end. The quotes need not match, so "'x"
            // becomes "x".
            var remover = new Regex(@"^['""]?(.*?)['""]?$",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // the -parameter:argument keyword for -parameter in each string[]
            string currentParameterKey = null;

            // Valid parameters forms:
            // {-,/,--}param{ ,=,:}((",')value(",'))
            // Examples: 
            // -param1 value1 --param2 /param3:"Test-:-work" 
            //   /param4=happy -param5 '--=nice=--'
            foreach (string Parameter in args) {
                // A bare value gives 1 part, "-name" gives 2 parts ("" and name), and
                // "-name=value" gives 3 parts.
                var parts = Parameter.StartsWith("-") || Parameter.StartsWith("/") ? spliter.Split(Parameter, 3) : new[] { Parameter };
                // The upper-casing has no effect on lookups because StringDictionary folds keys to
                // lower case anyway.
                currentParameterKey = currentParameterKey?.ToUpper();

                switch (parts.Length) {
                // value1 --> 1 part: value1
                case 1:
                    // no param keyword on this string line
                    if (currentParameterKey != null) {
                        // The first value for a key wins. A repeated switch is ignored, and the
                        // pending key is still cleared.
                        if (!_parameters.ContainsKey(currentParameterKey)) {
                            parts[0] = remover.Replace(parts[0], "$1");
                            _parameters.Add(currentParameterKey, parts[0]);
                        }
                        currentParameterKey = null;
                    }
                    // A bare value with no pending key is dropped without error.
                    break;
                // /param4 --> 2 parts: empty, param4
                case 2:
                    // No argument, current string just had a parameter
                    // We might have an earlier keyword with no value
                    if (currentParameterKey != null
                        && !_parameters.ContainsKey(currentParameterKey))
                        _parameters.Add(currentParameterKey, "true");

                    // Holds this switch so the next argument can supply its value, as in "-ln
                    // name".
                    currentParameterKey = parts[1];
                    break;
                // /param4=happy --> 3 parts: empty, param4, happy
                case 3:
                    {
                        // We might have had an earlier keyword with no value
                        if (currentParameterKey != null && !_parameters.ContainsKey(currentParameterKey)) {
                            // add empty value
                            _parameters.Add(currentParameterKey, "true");
                        }

                        // Set the key to the newest keyword
                        currentParameterKey = parts[1];

                        // We have a good value
                        if (!_parameters.ContainsKey(currentParameterKey)) {
                            // trim away un-needed beginning and ending pieces
                            parts[2] = remover.Replace(parts[2], "$1");
                            // ... and add
                            _parameters.Add(currentParameterKey, parts[2]);
                        }
                        // clear the current key
                        currentParameterKey = null;
                        // "-a=1" and "-a:1" behave the same. A value beginning with "-" or "/"
                        // cannot follow a separate switch, because it would split as a new switch.
                        break;
                    }
                }
            }
            // in case a parameter still is set
            if (currentParameterKey != null) {
                // We might have had an earlier keyword with no value
                if (!_parameters.ContainsKey(currentParameterKey)) {
                    // A switch given last with no value is stored as the flag "true".
                    _parameters.Add(currentParameterKey, "true");
                }
            }
        }

        /// <summary>
        /// Returns the Parameters
        /// </summary>
        /// <returns></returns>
        public StringDictionary GetParameters() {
            // Returns the live dictionary rather than a copy, so changes made by callers are seen
            // by the indexer.
            return _parameters;
        }
    }
}
