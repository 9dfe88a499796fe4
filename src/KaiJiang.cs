/*
 * Reads draw results from kaijiang.xml under the application path, one CAIPIAO element per
 * category, into KaiJiang objects. GetKaiJiang reloads a shared static document on each call and
 * returns either all CAIPIAO nodes or the one whose CATEGORY matches. KaiJiangCollection wraps
 * every node of a list in document order.
 */
using System.Xml;
using System.Collections.ObjectModel;

namespace CLine.Lib
{
    public class KaiJiang
    {
        public KaiJiang() { }
        /// <summary>
        /// The first four values come from attributes, while DATE and NUMBER are read as the text
        /// of child elements. Any missing one yields null and makes the read throw.
        /// </summary>
        public KaiJiang(XmlNode node)
        {
            Category = node.Attributes["CATEGORY"].InnerText;
            Logo = node.Attributes["LOGO"].InnerText;
            CO = node.Attributes["CO"].InnerText;
            Xaxis = node.Attributes["XAXIS"].InnerText;
            Date = node["DATE"].InnerText;
            Number = node["NUMBER"].InnerText;
        }
        public string Category { get; set; }
        public string Logo { get; set; }
        public string CO { get; set; }
        public string Xaxis { get; set; }
        public string Date { get; set; }
        public string Number { get; set; }
    }

    public class GetKaiJiang
    {
        public static XmlNodeList setKaiJiangXml()
        {
            doc.Load(Utility.mainPath + "xml\\kaijiang.xml");
            return doc.GetElementsByTagName("CAIPIAO");
        }
        /// <summary>
        /// The last exact CATEGORY match wins. If none matches, the first node is returned, and
        /// with no nodes the result is null.
        /// </summary>
        public static XmlNode setKaiJiangXmlOne(string cname)
        {
            doc.Load(Utility.mainPath + "xml\\kaijiang.xml");
            XmlNodeList childNodes = doc.GetElementsByTagName("CAIPIAO"); 
            XmlNode ret = childNodes[0]; 
            foreach (XmlNode item in childNodes)
            {
                if (item.Attributes["CATEGORY"].InnerText == cname)
                {
                    ret = item; 
                }
            }
            return ret;

        }
        static XmlDocument doc = new XmlDocument { XmlResolver = null };
    }

    public class KaiJiangCollection : Collection<KaiJiang>
    {
        public KaiJiangCollection() { }

        public KaiJiangCollection(XmlNodeList childNodes)
        {
            foreach (XmlNode item in childNodes)
            {
                KaiJiang ind = new KaiJiang(item);
                this.Add(ind);
            }
        }
    }
}
