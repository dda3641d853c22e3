using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

namespace Yarn
{
    /// <summary>
    /// Localizator class in charge of loading and saving the localization strings.
    /// </summary>
    class Localizator
    {
        Dialogue dialogue;

        // Texts used for logging.
        const string TextLogLabel = "Text\t>>";
        const string ButtonLogLabel = "Button\t>>";
        const string FeedbackLogLabel = "Feedbk\t>>";
        const string NewKeyStartLabel = "\t\tNEW KEY = *";
        const string NewKeyEndLabel = "*";
        const string NewValueTextStartLabel = "\t\t\tValue = *";
        const string NewValueOptionStartLabel = "\t\tValue = *";
        const string NewValueEndLabel = "*";
        const string UpdatedStartKeyLabel = "\t\tUPDATED KEY = *";
        const string UpdatedEndKeyLabel = "*";
        const string UpdatedOldValueStartLabel = "\t\tOld Value = *";
        const string UpdatedOldValueEndLabel = "*";
        const string UpdatedNewValueStartLabel = "\t\tNew Value = *";
        const string UpdatedNewValueEndLabel = "*";
        const string CheckLogLabel = "CHECK\t>>";
        const string CheckKeyStartLabel = "\t\tREMOVED KEY = *";
        const string CheckKeyEndLabel = "*";

        /// <summary>
        /// Initializes a new instance of the <see cref="Localizator"/> class.
        /// </summary>
        /// <param name="dialogue">The dialogue to use when logging compile messages and errors.</param>
        public Localizator(Dialogue dialogue)
        {
            if (dialogue == null)
            {
                throw new ArgumentNullException("dialogue");
            }

            this.dialogue = dialogue;
        }

        /// <summary>
        /// Loads, detects and adds changes to localizable text strings, resulting in a modified script with updated localization tags.
        /// </summary>
        /// <remarks>If any debug information is available, it is added to logString. No modifications to
        /// logString are made if no debug information is available.</remarks>
        /// <param name="scriptName">Short string placed at the beginning of the key.</param>
        /// <param name="text">String to be localized.</param>
        /// <param name="logString">String builder used to log debug information. Not modified if no debug information is available</param>
        /// <param name="onlyConsiderNode">Parameter to decide if iterate over all nodes, or just to use one.</param>
        /// <returns>Localizated script as a json format.</returns>
        public string Load(string scriptName, string text, StringBuilder logString, string onlyConsiderNode)
        {
            // Make sure that localization manager is ready.
            if (LocalizationManager.Sources.Count == 0)
            {
                LocalizationManager.UpdateSources();
            }
            
            Dictionary<string, bool> loadedNodeNames = new Dictionary<string, bool>();
            Dictionary<string, bool> loadedReferencesTermNames = new Dictionary<string, bool>();

            // Parse into JSON Object
            LocalizationNodeInfo[] nodeArray = ParseInput(text);
            if (nodeArray == null)
            {
                logString.AppendLine("ERROR >> The script could not be parsed.");
                return null;
            }

            foreach (LocalizationNodeInfo node in nodeArray)
            {
                if (loadedNodeNames.ContainsKey(node.title))
                {
                    logString.AppendLine("ERROR >> Attempted to load a node called " + node.title + ", but a node with that name has already been loaded!");
                    throw new InvalidOperationException("Attempted to load a node called " + node.title + ", but a node with that name has already been loaded!");
                }
                
                if (node.title == "CONFIG" || node.title == "HELP")
                {
                    // Ignore these special nodes, they're handled separately
                    continue;
                }

                int nodeInt = 0;
                bool isInt = Int32.TryParse(node.title, out nodeInt);
                // Numeric titles are padded to three digits so keys share one width and sort in
                // order: title "7" gives "007" and key "Intro/[Intro_007_0]" for script "Intro".
                // Titles of four or more digits keep their full width, and non-numeric titles are
                // used as they are.
                string title = isInt ? nodeInt.ToString("D3") : node.title;
                string[] nodeLines;
                nodeLines = node.body.Split('\n');
                
                // The body is rebuilt from the processed lines below. Each kept line gets a
                // trailing "\n", and empty lines are dropped.
                node.body = string.Empty;

                // Spoken lines and options are numbered separately within each node, and both
                // counts restart at zero in every node.
                int textCount = 0, buttonCount = 0;

                for (int linecount = 0; linecount < nodeLines.Length; linecount++)
                {
                    // Empty lines are skipped here, so they are never appended back to the body.
                    if (nodeLines[linecount].Length == 0)
                        continue;

                    // A line with no "<<" or "[[" that does not start with "//" counts as spoken
                    // text and gets a key.
                    if (!LineIsNotText(nodeLines[linecount]))
                    {
                        // Replacing texts.
                        if (!isInt)
                            logString.AppendLine(TextLogLabel + "ERROR: Found Text at node with name = " + node.title);
                        
                        string keyNameText;

                        // A line that already carries a key starts with "script/[script_". Any
                        // other text line is treated as new and gets a generated key.
                        if (nodeLines[linecount].StartsWith(scriptName + "/[" + scriptName + "_"))
                        {
                            // The term already contains a key. Change name of the key and tag if necessary after extraction.
                            int indErrorChar = nodeLines[linecount].IndexOf(']');
                            // The key runs up to and including the first ']', for example
                            // "Intro/[Intro_007_0]".
                            keyNameText = nodeLines[linecount].Substring(0, indErrorChar + 1);

                            // Check if there are more than one astyag with the same key name.
                            if (loadedReferencesTermNames.ContainsKey(keyNameText))
                            {
                                logString.AppendLine(TextLogLabel + "ERROR: Key *" + keyNameText + "* is present multiple times.");
                                return null;
                            }

                            // Extract the text value.
                            int textDivision = nodeLines[linecount].IndexOf("//");
                            // The text value is everything after the first "//" in the line.
                            string textInNode = nodeLines[linecount].Substring(textDivision + 2);

                            // Check wheter the key exists or not in the LocalizationManager.
                            string term = LocalizationManager.Sources[0].GetTermTranslation(keyNameText);

                            // An empty translation is treated as "no such term", so a term whose
                            // stored text is empty is overwritten as if it were new.
                            if (term == string.Empty)
                            {
                                // New key not present in LocalizationManager.
                                AddKeyToLocalizationManager(keyNameText, textInNode);
                                loadedReferencesTermNames[keyNameText] = true;

                                logString.AppendLine(TextLogLabel + NewKeyStartLabel + keyNameText + NewValueTextStartLabel + textInNode + NewValueEndLabel);
                            }
                            else if (term != textInNode)
                            {
                                // Key already present in LocalizationManager, but value is different.
                                AddKeyToLocalizationManager(keyNameText, textInNode);
                                loadedReferencesTermNames[keyNameText] = true;

                                logString.AppendLine(TextLogLabel + UpdatedStartKeyLabel + keyNameText + UpdatedOldValueStartLabel + term + UpdatedOldValueEndLabel + UpdatedNewValueStartLabel + textInNode + UpdatedNewValueEndLabel);
                            }
                            else
                            {
                                // Key already present in LocalizationManager, and value is the same.
                                loadedReferencesTermNames[keyNameText] = true;
                            }
                        }
                        else
                        {
                            // Try to take the new key name.
                            keyNameText = scriptName + "/[" + scriptName + "_" + title + "_" + textCount + "]";
                            // The first candidate key uses the running count of unkeyed lines in
                            // this node.
                            if (LocalizationManager.Sources[0].GetTermTranslation(keyNameText) == string.Empty)
                            {
                                // Specific key name not present in LocalizationManager.
                                AddKeyToLocalizationManager(keyNameText, nodeLines[linecount]);
                                loadedReferencesTermNames[keyNameText] = true;

                                logString.AppendLine(TextLogLabel + NewKeyStartLabel + keyNameText + NewValueTextStartLabel + nodeLines[linecount] + NewValueEndLabel);
                            }
                            else
                            {
                                // Specific key name present in LocalizationManager, find the next term without any localization (|number).
                                int extraDescriptorNumber = textCount + 1;
                                keyNameText = scriptName + "/[" + scriptName + "_" + title + "_" + extraDescriptorNumber + "]";
                                while (LocalizationManager.Sources[0].GetTermTranslation(keyNameText) != string.Empty)
                                {
                                    extraDescriptorNumber++;
                                    keyNameText = scriptName + "/[" + scriptName + "_" + title + "_" + extraDescriptorNumber + "]";
                                }

                                // Check if there is more than one astyag with the same key name.
                                if (loadedReferencesTermNames.ContainsKey(keyNameText))
                                {
                                    logString.AppendLine(TextLogLabel + "ERROR: Key *" + keyNameText + "* is present multiple times.");
                                    return null;
                                }

                                // Add key.
                                AddKeyToLocalizationManager(keyNameText, nodeLines[linecount]);
                                loadedReferencesTermNames[keyNameText] = true;

                                logString.AppendLine(TextLogLabel + NewKeyStartLabel + keyNameText + NewValueTextStartLabel + nodeLines[linecount] + NewValueEndLabel);
                            }

                            // The line is rewritten as "key//text", which is the form the keyed
                            // branch above parses on the next run.
                            nodeLines[linecount] = keyNameText + "//" + nodeLines[linecount];

                            // Only lines that receive a generated key advance the count, so lines
                            // that are already keyed do not shift the numbering of new ones.
                            textCount++;
                        }

                        loadedReferencesTermNames[keyNameText] = true;
                    }
                    else if (LineIsOption(nodeLines[linecount]))
                    {
                        // Replacing Buttons and feedback texts.
                        if (!isInt)
                            logString.AppendLine(ButtonLogLabel + "ERROR: Found Text at node with name = " + node.title);

                        // Get the key name and text.
                        int indDivOp = nodeLines[linecount].IndexOf('&');
                        // The Substring starts at 2 to skip the leading "[[".
                        string keyNameOpText = nodeLines[linecount].Substring(2, indDivOp - 2);
                        string keyNameOp;

                        // When the button part is already a key, the real button text is read from
                        // the part after "//".
                        if (keyNameOpText.StartsWith(scriptName + "/[" + scriptName + "_"))
                        {
                            // The term already contains a key. Change name of the key and tag if necessary after extraction.
                            keyNameOp = keyNameOpText;

                            // Check if there is more than one astyag with the same key name.
                            if (loadedReferencesTermNames.ContainsKey(keyNameOp))
                            {
                                logString.AppendLine(ButtonLogLabel + "ERROR: Key *" + keyNameOp + "* is present multiple times.");
                                return null;
                            }

                            // Extract the text value.
                            int textOpDivision = nodeLines[linecount].IndexOf("//");
                            string textOpInNode = nodeLines[linecount].Substring(textOpDivision + 2);
                            int dividerEnd = textOpInNode.IndexOf("&");
                            // The button text is the part between "//" and the first '&' that
                            // follows it.
                            textOpInNode = textOpInNode.Substring(0, dividerEnd);

                            // Check wheter the key exists or not in the LocalizationManager.
                            string term = LocalizationManager.Sources[0].GetTermTranslation(keyNameOp);

                            if (term == string.Empty)
                            {
                                // New key not present in LocalizationManager.
                                AddKeyToLocalizationManager(keyNameOp, textOpInNode);
                                loadedReferencesTermNames[keyNameOp] = true;

                                logString.AppendLine(ButtonLogLabel + NewKeyStartLabel + keyNameOp + NewValueOptionStartLabel + textOpInNode + NewValueEndLabel);
                            }
                            else if (term != textOpInNode)
                            {
                                // Key already present in LocalizationManager, but value is different.
                                AddKeyToLocalizationManager(keyNameOp, textOpInNode);
                                loadedReferencesTermNames[keyNameOp] = true;

                                logString.AppendLine(ButtonLogLabel + UpdatedStartKeyLabel + keyNameOp + UpdatedOldValueStartLabel + term + UpdatedOldValueEndLabel + UpdatedNewValueStartLabel + textOpInNode + UpdatedNewValueEndLabel);
                            }
                            else
                            {
                                // Key already present in LocalizationManager, and value is the same.
                                loadedReferencesTermNames[keyNameOp] = true;
                            }

                            // From here on, keyNameOpText holds the plain button text, which the
                            // rebuilt line needs after "//".
                            keyNameOpText = textOpInNode;
                        }
                        else
                        {   
                            // Try to take the new key name.
                            keyNameOp = scriptName + "/[" + scriptName + "_" + title + "_" + buttonCount + "_but]";
                            if (LocalizationManager.Sources[0].GetTermTranslation(keyNameOp) == string.Empty)
                            {
                                // Specific key name not present in LocalizationManager.
                                AddKeyToLocalizationManager(keyNameOp, keyNameOpText);
                                loadedReferencesTermNames[keyNameOp] = true;

                                logString.AppendLine(ButtonLogLabel + NewKeyStartLabel + keyNameOp + NewValueOptionStartLabel + keyNameOpText + NewValueEndLabel);
                            }
                            else
                            {
                                // Specific key name present in LocalizationManager, find the next term without any localization (|number).
                                int extraDescriptorNumberOp = buttonCount + 1;
                                keyNameOp = scriptName + "/[" + scriptName + "_" + title + "_" + extraDescriptorNumberOp + "_but]";
                                while (LocalizationManager.Sources[0].GetTermTranslation(keyNameOp) != string.Empty)
                                {
                                    extraDescriptorNumberOp++;
                                    keyNameOp = scriptName + "/[" + scriptName + "_" + title + "_" + extraDescriptorNumberOp + "_but]";
                                }

                                // Check if there is more than one astyag with the same key name.
                                if (loadedReferencesTermNames.ContainsKey(keyNameOp))
                                {
                                    logString.AppendLine(ButtonLogLabel + "ERROR: Key *" + keyNameOp + "* is present multiple times.");
                                    return null;
                                }

                                // Add key.
                                AddKeyToLocalizationManager(keyNameOp, keyNameOpText);
                                loadedReferencesTermNames[keyNameOp] = true;

                                logString.AppendLine(ButtonLogLabel + NewKeyStartLabel + keyNameOp + NewValueOptionStartLabel + keyNameOpText + NewValueEndLabel);
                            }
                        }

                        // Get the key feedback and text.
                        int indFeedOp = nodeLines[linecount].IndexOf('|');
                        string keyNameFeedOpText = nodeLines[linecount].Substring(indDivOp + 1, indFeedOp - indDivOp - 1);
                        string keyNameFeedOp;

                        if (keyNameFeedOpText.StartsWith(scriptName + "/[" + scriptName + "_"))
                        {
                            // The term already contains a key. Change name of the key and tag if necessary after extraction.
                            keyNameFeedOp = keyNameFeedOpText;

                            // Check if there is more than one astyag with the same key name.
                            if (loadedReferencesTermNames.ContainsKey(keyNameFeedOp))
                            {
                                logString.AppendLine(FeedbackLogLabel + "ERROR: Key *" + keyNameFeedOpText + "* is present multiple times.");
                                return null;
                            }

                            // Extract the text value.
                            int textOpFeedDivision = nodeLines[linecount].IndexOf("//");
                            string textOpFeedInNode = nodeLines[linecount].Substring(textOpFeedDivision + 2);
                            int dividerEnd2 = textOpFeedInNode.IndexOf("&");
                            // The feedback text is everything after the first '&' that follows
                            // "//", up to the end of the line.
                            textOpFeedInNode = textOpFeedInNode.Substring(dividerEnd2 + 1);

                            // Check wheter the key exists or not in the LocalizationManager.
                            string term = LocalizationManager.Sources[0].GetTermTranslation(keyNameFeedOp);

                            if (term == string.Empty)
                            {
                                // New key not present in LocalizationManager.
                                AddKeyToLocalizationManager(keyNameFeedOp, textOpFeedInNode);
                                loadedReferencesTermNames[keyNameFeedOp] = true;

                                logString.AppendLine(FeedbackLogLabel + NewKeyStartLabel + keyNameFeedOp + NewValueOptionStartLabel + textOpFeedInNode + NewValueEndLabel);
                            }
                            else if (term != textOpFeedInNode)
                            {
                                // Key already present in LocalizationManager, but value is different.
                                AddKeyToLocalizationManager(keyNameFeedOp, textOpFeedInNode);
                                loadedReferencesTermNames[keyNameFeedOp] = true;

                                logString.AppendLine(FeedbackLogLabel + UpdatedStartKeyLabel + keyNameFeedOp + UpdatedOldValueStartLabel + term + UpdatedOldValueEndLabel + UpdatedNewValueStartLabel + textOpFeedInNode + UpdatedNewValueEndLabel);
                            }
                            else
                            {
                                // Key already present in LocalizationManager, and value is the same.
                                loadedReferencesTermNames[keyNameFeedOp] = true;
                            }

                            // From here on, keyNameFeedOpText holds the plain feedback text for
                            // the rebuilt line.
                            keyNameFeedOpText = textOpFeedInNode;
                        }
                        else
                        {
                            // Try to take the new key name.
                            keyNameFeedOp = scriptName + "/[" + scriptName + "_" + title + "_" + buttonCount + "_fed]";
                            if (LocalizationManager.Sources[0].GetTermTranslation(keyNameFeedOp) == string.Empty)
                            {
                                // Specific key name not present in LocalizationManager.
                                AddKeyToLocalizationManager(keyNameFeedOp, keyNameFeedOpText);
                                loadedReferencesTermNames[keyNameFeedOp] = true;

                                logString.AppendLine(FeedbackLogLabel + NewKeyStartLabel + keyNameFeedOp + NewValueOptionStartLabel + keyNameFeedOpText + NewValueEndLabel);
                            }
                            else
                            {
                                // Specific key name present in LocalizationManager, find the next term without any localization (|number).
                                int extraDescriptorNumberFeedOp = buttonCount + 1;
                                keyNameFeedOp = scriptName + "/[" + scriptName + "_" + title + "_" + extraDescriptorNumberFeedOp + "_fed]";
                                while (LocalizationManager.Sources[0].GetTermTranslation(keyNameFeedOp) != string.Empty)
                                {
                                    extraDescriptorNumberFeedOp++;
                                    keyNameFeedOp = scriptName + "/[" + scriptName + "_" + title + "_" + extraDescriptorNumberFeedOp + "_fed]";
                                }

                                // Check if there is more than one astyag with the same key name.
                                if (loadedReferencesTermNames.ContainsKey(keyNameFeedOp))
                                {
                                    logString.AppendLine(FeedbackLogLabel + "ERROR: Key *" + keyNameFeedOpText + "* is present multiple times.");
                                    return null;
                                }

                                // Add key.
                                AddKeyToLocalizationManager(keyNameFeedOp, keyNameFeedOpText);
                                loadedReferencesTermNames[keyNameFeedOp] = true;

                                logString.AppendLine(FeedbackLogLabel + NewKeyStartLabel + keyNameFeedOp + NewValueOptionStartLabel + keyNameFeedOpText + NewValueEndLabel);
                            }
                        }

                        // Generate the new line with the new keys.
                        string keyNameAndFeedAndTag = nodeLines[linecount].Substring(indFeedOp);
                        int indexEndKeyFeed = keyNameAndFeedAndTag.IndexOf("]]");
                        keyNameAndFeedAndTag = keyNameAndFeedAndTag.Substring(0, indexEndKeyFeed + 2);
                        // The rebuilt option looks like
                        // "[[Intro/[Intro_007_1_but]&Intro/[Intro_007_1_fed]|target]]//Yes&Good
                        // choice".
                        nodeLines[linecount] = "[[" + keyNameOp + "&" + keyNameFeedOp + keyNameAndFeedAndTag + "//" + keyNameOpText + "&" + keyNameFeedOpText;

                        // Each option advances the count once, and that count serves both its
                        // button key and its feedback key.
                        buttonCount++;
                    }

                    // Append the modified line to the body of the current node.
                    node.body += nodeLines[linecount] + "\n";
                }

                // The title is recorded only after a node is processed. CONFIG and HELP are never
                // recorded, so repeats of those two titles pass the duplicate check.
                loadedNodeNames[node.title] = true;
            }
            
            // Check if any key is removed in the current script after replacing without removing all of them.
            List<string> allTermsInTheCurrentScriptInSources = LocalizationManager.Sources[0].GetTermsList(scriptName);
            foreach (string key in allTermsInTheCurrentScriptInSources)
            {
                if (!loadedReferencesTermNames.ContainsKey(key))
                {
                    LocalizationManager.Sources[0].RemoveTerm(key);
                    logString.AppendLine(CheckLogLabel + CheckKeyStartLabel + key + CheckKeyEndLabel);
                }
            }

            // Parse into json file format and writing to output.
            return ParseOutput(nodeArray);
        }

        /// <summary>
        /// Function that adds a key to the localazation manager.
        /// </summary>
        /// <param name="key">Key to be added.</param>
        /// <param name="text">Value of the key.</param>
        void AddKeyToLocalizationManager(string key, string text)
        {
            // Each new or changed text is written both as the first language's value and as the
            // term description.
            TermData data = LocalizationManager.Sources[0].AddTerm(key, eTermType.Text, true);
            data.Languages[0] = text;
            data.Description = text;
        }

        /// <summary>
        /// Function that checks wheter a line consist solely of text or not.
        /// </summary>
        /// <param name="line">Line to be checked.</param>
        /// <returns>Return true if the line contains markers used in the Yarn compiler or is empty.</returns>
        bool LineIsNotText(string line)
        {
            // Returns true for commands ("<<"), links or options ("[["), comment lines and empty
            // lines.
            return (line.Contains("<<") || line.Contains("[[") || line.StartsWith("//") || line.Length == 0);
        }

        /// <summary>
        /// Function that checks wheter a line is an option or not.
        /// </summary>
        /// <param name="line">Line to be checked.</param>
        /// <returns>Return true if the line is an option according with the Yarn compiler. Return false otherwise.</returns>
        bool LineIsOption(string line)
        {
            // Only lines that contain all three option markers count as options.
            return (line.Contains("[[") && line.Contains("|") && line.Contains("&"));
        }

        /// <summary>
        /// This holds one node as read from the script JSON. The body is rewritten in place and
        /// serialized back out by ParseOutput.
        /// </summary>
        class LocalizationNodeInfo
        {
            /// <summary>
            /// private string _title;
            /// </summary>
            string _title;

            /// <summary>
            /// private string _tags;
            /// </summary>
            string _tags;

            /// <summary>
            /// private string _body;
            /// </summary>
            string _body;

            /// <summary>
            /// private PositionNodeInfo _position;
            /// </summary>
            PositionNodeInfo _position;

            /// <summary>
            /// private int _colorID;
            /// </summary>
            int _colorID;

            /// <summary>
            /// Initializes a new instance of the <see cref="Localizator+LocalizationNodeInfo"/> class.
            /// </summary>
            /// <param name="title">Title of the node.</param>
            /// <param name="tags">Tags of the node.</param>
            /// <param name="body">Body of the node.</param>
            /// <param name="x">Column position of the node in the script.</param>
            /// <param name="y">Line position of the node in the script.</param>
            /// <param name="colorID">Color of the node in the script. It doesn't have any incidence so far.</param>
            public LocalizationNodeInfo(string title, string tags, string body, int x, int y, int colorID)
            {
                _title = title;
                _body = body;
                _tags = tags;
                // The position is stored as its own PositionNodeInfo built from x and y.
                _position = new Localizator.PositionNodeInfo(x, y);
                _colorID = colorID;
            }

            /// <summary>
            /// Gets or sets the title.
            /// </summary>
            ///<value>The title associated with the node.</value>
            public string title
            {
                get
                {
                    return _title;
                }
                set
                {
                    _title = value;
                }
            }

            /// <summary>
            /// Gets or sets the tags.
            /// </summary>
            ///<value>The tags with the node.</value>
            public string tags
            {
                get
                {
                    return _tags;
                }
                set
                {
                    _tags = value;
                }
            }

            /// <summary>
            /// Gets or sets the body.
            /// </summary>
            ///<value>The body associated with the node.</value>
            public string body
            {
                get
                {
                    return _body;
                }
                set
                {
                    _body = value;
                }
            }

            /// <summary>
            /// Gets or sets the position.
            /// </summary>
            ///<value>The position associated with the node.</value>
            public Localizator.PositionNodeInfo position
            {
                get
                {
                    return _position;
                }
                set
                {
                    // The setter stores a new struct built from x and y rather than the value
                    // passed in.
                    _position = new Localizator.PositionNodeInfo(value.x, value.y);
                }
            }

            /// <summary>
            /// Gets or sets the color ID.
            /// </summary>
            ///<value>The colorID associated with the node.</value>
            public int colorID
            {
                get
                {
                    return _colorID;
                }
                set
                {
                    _colorID = value;
                }
            }
        }

        // Position of the node in the script. Column position (x) and line position (y).
        struct PositionNodeInfo
        {
            /// <summary>
            /// private int _x;
            /// </summary>
            int _x;

            /// <summary>
            /// private int _y;
            /// </summary>
            int _y;

            /// <summary>
            /// Initializes a new instance of the <see cref="Localizator+PositionNodeInfo"/> struct.
            /// </summary>
            /// <param name="x">Column position of the node in the script.</param>
            /// <param name="y">Line position of the node in the script.</param>
            public PositionNodeInfo(int x, int y)
            {
                _x = x;
                _y = y;
            }

            /// <summary>
            /// Gets or sets the horizontal position.
            /// </summary>
            ///<value>The horizontal position associated with the node.</value>
            public int x
            {
                get
                {
                    return _x;
                }
                set
                {
                    _x = value;
                }
            }

            /// <summary>
            /// Gets or sets the vertical position.
            /// </summary>
            ///<value>The vertical position associated with the node.</value>
            public int y
            {
                get
                {
                    return _y;
                }
                set
                {
                    _y = value;
                }
            }
        }

        /// <summary>
        /// Function that parses a Yarn file or its json form into nodes to be localized.
        /// </summary>
        /// <param name="text">Yarn script to be parsed.</param>
        /// <returns>Nodes of the Yarn file suitable to be localized.</returns>
        LocalizationNodeInfo[] ParseInput(string text)
        {
            List<LocalizationNodeInfo> nodeArray = new List<LocalizationNodeInfo>();

            // Text that starts with "//" is taken as a plain Yarn script and wrapped as a single
            // node titled "Start".
            if (text.IndexOf("//") == 0)
            {
                // not a JSON file, but a Yarn file. Convert it.
                nodeArray.Add(new LocalizationNodeInfo("Start", null, text, 0, 0, 0));
            }
            else
            {
                try
                {
                    // Deserialise the entire JSON context into a LocalizationNodeInfo object. It will contain the entire script.
                    IDictionary<string, object> jsonNodes = Json.JsonParser.FromJson(text);
                    foreach (KeyValuePair<string, object> jsonNodeInfo in jsonNodes)
                    {
                        // For every node in the file in array context.
                        IList<object> nodes = jsonNodeInfo.Value as IList<object>;

                        foreach (IDictionary<string, object> node in nodes)
                        {
                            // For every text program in the current node in array context.
                            IDictionary<string, object> pos = node["position"] as IDictionary<string, object>;
                            int x = Convert.ToInt32(pos["x"]);
                            int y = Convert.ToInt32(pos["y"]);

                            // Save it in a LocalizationNodeInfo object.
                            nodeArray.Add(new LocalizationNodeInfo(node["title"] as string, node["tags"] as string, node["body"] as string, x, y, Convert.ToInt32(node["colorID"])));
                        }
                    }

                }
                catch (InvalidCastException)
                {
                    // If is not a JSON nor Yarn file throw this error message.
                    dialogue.LogErrorMessage("Error parsing Yarn input: it's valid JSON, but it didn't match the data layout I was expecting.");
                    return null;
                }
                catch (Json.InvalidJsonException e)
                {
                    // Log error message.
                    dialogue.LogErrorMessage("Error parsing Yarn input: " + e.Message);
                    return null;
                }
            }

            return nodeArray.ToArray();
        }

        /// <summary>
        /// Function that converts the nodes into a json string.
        /// </summary>
        /// <param name="nodeArray">Nodes to be converted into a json string.</param>
        /// <returns>The json string built from the nodes.</returns>
        string ParseOutput(LocalizationNodeInfo[] nodeArray)
        {
            // The output is a JSON array with one serialized node per line and commas between
            // them, and no comma after the last node.
            StringBuilder sb = new StringBuilder(0);

            sb.AppendLine("[");

            // For every node in the json string.
            for (int i = 0; i < nodeArray.Length; i++)
            {
                // Add the node to the Yarn string.
                if (i < nodeArray.Length - 1)
                {
                    sb.AppendLine(Json.JsonParser.Serialize(nodeArray[i]) + ",");
                }
                else
                {
                    sb.AppendLine(Json.JsonParser.Serialize(nodeArray[i]));
                }
            }
            sb.AppendLine("]");

            // Every occurrence of "colorid" in the output is changed to "colorID", including any
            // that appear inside node text.
            sb.Replace("colorid", "colorID");

            return sb.ToString();
        }

        /// <summary>
        /// Function that prints the list of tokens parsed from Yarn file to Json file.
        /// </summary>
        /// <param name="tokenList">List of tokens parsed.</param>
        void PrintTokenList(IEnumerable<Token> tokenList)
        {
            var output = new System.Text.StringBuilder();
            foreach (var token in tokenList)
            {
                output.AppendLine(string.Format("{0} ({1} line {2})", token.ToString(), token.context, token.lineNumber));
            }

            dialogue.LogDebugMessage("Tokens:");
            dialogue.LogDebugMessage(output.ToString());
        }

        /// <summary>
        /// Function with debugging propourses. It prints the tree of options in Yarn file when is parsed into Json.
        /// </summary>
        /// <param name="rootNode">Root node.</param>
        void PrintParseTree(Parser.ParseNode rootNode)
        {
            dialogue.LogDebugMessage("Parse Tree:");
            dialogue.LogDebugMessage(rootNode.PrintTree(0));
        }
    }
}
