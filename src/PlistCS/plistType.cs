/*
 * Lists plist format choices: automatic, binary or XML.
 */
namespace PlistCS {
	
	
	public enum plistType {
		
		Auto,
		
		Binary,
		
		Xml,
	}
}
