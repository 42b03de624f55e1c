/*
 * Looks up direct child nodes of an XML node by exact name and reads the text of a single such
 * child.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Diagnostics;
using System.Xml;

namespace Base
{
	public class XmlHelper
	{
		public static XmlNode FindChildNode(XmlNode node, string childNodeName)
		{
			XmlNode[] childNodes = XmlHelper.FindChildNodes(node, childNodeName);
			if (childNodes.Length == 0)
			{
				return null;
			}
			else if (childNodes.Length == 1)
			{
				return childNodes[0];
			}
			else
			{
				// Debug.Fail reports only in debug builds; otherwise a duplicated name returns
				// null, just like a missing one.
				Debug.Fail("XmlHelper.FindChildNode: There is more than one child node");
				return null;
			}
		}

		public static XmlNode[] FindChildNodes(XmlNode node, string childNodeName)
		{
			List<XmlNode> result = new List<XmlNode>();
			foreach (XmlNode curr in node.ChildNodes)
			{
				// Compares the qualified name, prefix included, case-sensitively; grandchildren
				// are not searched.
				if (String.Compare(curr.Name, childNodeName) == 0)
				{
					result.Add(curr);
				}
			}
			return result.ToArray();
		}

		public static string GetChildNodeValue(XmlNode node, string childNodeName)
		{
			// An absent or duplicated child yields an empty string, which looks the same as an
			// empty element.
			String result = String.Empty;
			XmlNode nodeTmp = XmlHelper.FindChildNode(node, childNodeName);
			if (nodeTmp != null)
			{
				result = nodeTmp.InnerText;
			}
			return result;
		}
	}
}
