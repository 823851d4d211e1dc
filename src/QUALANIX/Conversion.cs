/*
 * Wraps DictionaryBase as a string-to-string map; Add throws on a duplicate key through the inner
 * Hashtable, and Item returns null for a missing key.
 */
namespace QUALANIX {

    public class Conversion : System.Collections.DictionaryBase {

		public string Item(string key)
		{
			return (string)Dictionary[key];
		}
        public System.Collections.ICollection Keys 
		{ 
			get 
			{ 
				return(Dictionary.Keys); 
			} 
		}

		public System.Collections.ICollection Values 
		{ 
			get 
			{ 
				return(Dictionary.Values); 
			} 
		}

		public void Add(string key, string value) 
		{ 
			Dictionary.Add(key, value); 
		} 

		public bool Contains(string key) 
		{ 
			return(Dictionary.Contains(key)); 
		} 
	} 
}
