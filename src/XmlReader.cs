using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Reads a table in the form &lt;recordset&gt;&lt;anyName a="..." b="..."/&gt;...&lt;/recordset&gt;: one TRECORD per
/// element, each attribute set into the public field of the same name (attributes without one are
/// skipped), stored under the value of the attribute keyName.
/// </summary>
public static class XmlReader
{
    public static void ReadXmlData<TKEY, TRECORD>(string xmlText, string keyName, Dictionary<TKEY, TRECORD> dict) where TRECORD : new()
    {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.LoadXml(xmlText);
        foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
        {
            System.Xml.XmlElement element = node as System.Xml.XmlElement;
            if (element == null)
                continue;
            object record = new TRECORD();
            foreach (System.Xml.XmlAttribute attr in element.Attributes)
            {
                FieldInfo field = typeof(TRECORD).GetField(attr.Name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    field.SetValue(record, Convert(attr.Value, field.FieldType));
            }
            dict[(TKEY)Convert(element.GetAttribute(keyName), typeof(TKEY))] = (TRECORD)record;
        }
    }

    static object Convert(string value, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, value, true);
        if (type == typeof(bool))
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
