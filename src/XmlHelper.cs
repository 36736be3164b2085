/*
 * Static helpers over System.Xml for building XML documents and reading values back from them.
 * Most helpers treat a null document or node as a no-op and signal it by returning false, null or
 * an empty string instead of throwing. CreateDocument(string) adds the declaration and then the
 * root, and the node helpers create new nodes from the given node's OwnerDocument and attach them
 * to it. The readers fall back to "" or 0 when an attribute or child is missing.
 */
using System.Xml;

public class XmlHelper
{
    public static bool AddXmlDeclaration(XmlDocument doc)
    {
        if (doc == null)
        {
            return false;
        }
        XmlDeclaration newChild = doc.CreateXmlDeclaration("1.0", "utf-8", "");
        // When there is no root yet, DocumentElement is null and InsertBefore appends the
        // declaration at the end, which is why CreateDocument adds it before the root.
        doc.InsertBefore(newChild, doc.DocumentElement);
        return true;
    }

    public static XmlDocument CreateDocument()
    {
        return new XmlDocument();
    }

    public static XmlDocument CreateDocument(string sRootName)
    {
        XmlDocument doc = new XmlDocument();
        AddXmlDeclaration(doc);
        CreateChildNode(doc, sRootName);
        return doc;
    }

    /// <summary>
    /// The element belongs to doc but is not attached anywhere.
    /// </summary>
    public static XmlNode CreateNode(XmlDocument doc, string strNodeName)
    {
        return doc.CreateElement(strNodeName);
    }

    public static XmlAttribute CreateAttribute(XmlNode node, string strAttributeName, object value)
    {
        if (node == null)
        {
            return null;
        }
        XmlAttribute attribute = node.OwnerDocument.CreateAttribute(strAttributeName);
        attribute.Value = value.ToString();
        // SetNamedItem replaces any attribute that already has the same name.
        node.Attributes.SetNamedItem(attribute);
        return attribute;
    }

    public static XmlNode CreateChildNode(XmlDocument doc, string strNodeName)
    {
        if (doc == null)
        {
            return null;
        }
        // XmlDocument accepts a single document element, so this only works while doc has no root.
        XmlNode childNode = doc.CreateElement(strNodeName);
        doc.AppendChild(childNode);
        return childNode;
    }

    public static XmlNode CreateChildNode(XmlNode node, string strNodeName)
    {
        if (node == null)
        {
            return null;
        }
        XmlNode childNode = node.OwnerDocument.CreateElement(strNodeName);
        node.AppendChild(childNode);
        return childNode;
    }

    public static bool CreateCDataNode(XmlNode node, string strValue)
    {
        bool bResult = false;
        if (node != null)
        {
            XmlCDataSection data = node.OwnerDocument.CreateCDataSection(strValue);
            node.AppendChild(data);
            bResult = true;
        }
        return bResult;
    }

    public static bool SetCDataNode(XmlNode node, string strValue)
    {
        if (node == null)
        {
            return false;
        }
        bool flag = false;
        // Any CDATA child at all counts, wherever it sits among the children.
        foreach (XmlNode node2 in node.ChildNodes)
        {
            if (XmlNodeType.CDATA == node2.NodeType)
            {
                flag = true;
                break;
            }
        }
        if (flag)
        {
            // Every child is cleared while the node's attributes are kept. Without existing
            // CDATA, the new section is appended next to the current content.
            while (node.HasChildNodes)
            {
                // Example: <a>text<![CDATA[old]]></a> becomes <a><![CDATA[new]]></a> after the
                // append below.
                node.RemoveChild(node.FirstChild);
            }
        }
        return CreateCDataNode(node, strValue);
    }

    /// <summary>
    /// Updates the attribute in place if it exists, otherwise creates it; false is returned only
    /// for a null node.
    /// </summary>
    public static bool SetAttributeValue(XmlNode node, string strAttributeName, object value)
    {
        bool bResult = false;
        if (node != null)
        {
            XmlAttribute attribute = node.Attributes[strAttributeName];
            if (attribute != null)
            {
                attribute.Value = value.ToString();
                bResult = true;
            }
            else
            {
                XmlAttribute attribute2 = CreateAttribute(node, strAttributeName, value);
                return attribute2 != null;
            }
        }
        return bResult;
    }

    public static bool SetNodeValue(XmlNode node, object value)
    {
        bool bResult = false;
        if (node != null)
        {
            // Setting InnerText replaces every child, including elements and CDATA, with a single
            // text node.
            node.InnerText = value.ToString();
            bResult = true;
        }
        return bResult;
    }

    public static XmlNode GetRootNode(XmlDocument doc)
    {
        if (doc == null)
        {
            return null;
        }
        return doc.DocumentElement;
    }

    public static string GetAttributeValue(XmlNode node, string strAttributeName)
    {
        // A missing attribute and a null node both give "", so callers cannot tell them apart from
        // an empty value.
        string strValue = "";
        if (node != null)
        {
            XmlAttribute attribute = node.Attributes[strAttributeName];
            if (attribute != null)
            {
                strValue = attribute.Value;
            }
        }
        return strValue;
    }

    public static int GetAttributeValueInt(XmlNode node, string strAttributeName)
    {
        string strValue = GetAttributeValue(node, strAttributeName);
        if (strValue.Length == 0)
        {
            return 0;
        }
        // Example: "42" gives 42; non-numeric text throws FormatException, and values outside the
        // int range throw OverflowException.
        return System.Convert.ToInt32(strValue);
    }

    public static string GetNodeValue(XmlNode node)
    {
        if (node == null)
        {
            return "";
        }
        XmlNode firstChild = node.FirstChild;
        if (firstChild == null)
        {
            return "";
        }
        // Only the first child is read. For <a>5</a> this is "5". When the first child is an
        // element, its Value is null, so null is returned rather than "".
        return firstChild.Value;
    }

    public static int GetNodeValueInt(XmlNode node)
    {
        string strValue = GetNodeValue(node);
        // An empty string maps to 0, as in GetAttributeValueInt.
        if (strValue.Length == 0)
        {
            return 0;
        }
        return System.Convert.ToInt32(strValue);
    }
}
