/*
 * Parses the inner text of a tag, such as "p a='x y' b=2", into a name and a dictionary of
 * attributes. The text before the first space becomes the name. SplitAttributes then cuts the rest
 * into pieces with ReadAttribute, and each piece is trimmed and split on '='. StartingIndex and
 * EndIndex only store positions that callers assign.
 */
using System;
using System.Collections.Generic;
namespace WideMargin.GUI
{
    public class XmlTag
    {
        private int _startingIndex;
        private int _endIndex;
        
        public XmlTag(string tag)
        {
            Attributes = new Dictionary<string, string>();

            int firstWhiteSpace = tag.IndexOf(' ');
            if(firstWhiteSpace == -1){
                Name = tag;
            }else{
                Name = tag.Substring(0, firstWhiteSpace);
                IEnumerable<string> attributes = SplitAttributes(tag.Substring(firstWhiteSpace+1, tag.Length - firstWhiteSpace-1));
                foreach(string attribute in attributes){
                 
                    string[] keyPair = attribute.Trim().Split('=');
                    string value = keyPair[1];
                    // A quoted value loses its first and last characters, so "'x y'" becomes "x
                    // y"; this works because the trimmed piece ends at the closing quote.
                    if(value[0] == '\''){
                        value = value.Substring(1, value.Length-2);
                    }
                    // Dictionary.Add throws if the same attribute name appears twice.
                    Attributes.Add(keyPair[0], value);
                    
                }
            }
            
        }

        private IEnumerable<string> SplitAttributes(string attributes)
        {
           
            List<string> subStrings = new List<string>();
            int index = 0;
            // Each piece ends at its separator, so adding its length moves the index to the first
            // character after that separator.
            while(index < attributes.Length-1){
                string subString = ReadAttribute(attributes, index);
                index += subString.Length;
                subStrings.Add(subString);
            }

            return subStrings;
        }

        private string   ReadAttribute(string attributes, int startIndex)
        {
            int equalSignIndex = attributes.IndexOf('=', startIndex);
            int nextSeparator = 0;
            // For a quoted value, the search for the closing quote starts past the opening quote,
            // so the space in 'x y' does not end the piece.
            if(attributes[equalSignIndex+1] == '\''){
                nextSeparator = attributes.IndexOf('\'', equalSignIndex+2);
            } else {
                nextSeparator = attributes.IndexOf(' ', equalSignIndex+1);
            }
            // The last unquoted attribute has no space after it, so its piece runs to the end of
            // the string.
            if(nextSeparator == -1){
                nextSeparator = attributes.Length-1;
            }

            
            // The separator is kept in the piece, so the caller's index moves past it, and the caller
            // trims it off. For "a='x y' b=2", the pieces are "a='x y'" and " b=2".
            return attributes.Substring(startIndex,nextSeparator-startIndex+1);
        }

        public string Name{ get; private set;}

        public IDictionary<string, string> Attributes{get; private set;}

        public int StartingIndex { 
            get {
                return _startingIndex;
            }
            set {
                _startingIndex = value;
            }
        }

        public int EndIndex { 
            get {
                return _endIndex;
            }
            set {
                _endIndex = value;
            }
        }
    }
}
