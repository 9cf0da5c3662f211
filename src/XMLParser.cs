using System;
using System.Collections;
using System.IO;
using System.Xml;

[Serializable]
public class XMLParser
{
	// A Hashtable an element, in document order, mapping the element's name to its text.
	public virtual Hashtable[] ParseString(string getString)
	{
		ArrayList elements = new ArrayList();
		XmlReader reader = XmlReader.Create(new StringReader(getString), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment });
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element)
			{
				Hashtable element = new Hashtable();
				element[reader.Name] = reader.ReadString();
				elements.Add(element);
			}
		}
		return (Hashtable[])elements.ToArray(typeof(Hashtable));
	}
}
