/*
 * Loads indicator definitions from indicate.xml under the application path and turns its SUBINDI
 * elements into Indicate objects. GetIndicate reloads one shared static document on every call and
 * returns either all SUBINDI nodes or the one whose BTN matches. IndicateCollection then wraps
 * each node of such a list, optionally keeping only those with a given CTYPE, or with both a given
 * CTYPE and TRENDTYPE.
 */
using System.Xml;
using System.Collections.ObjectModel;


namespace CLine.Lib
{
    public class Indicate
    {
        public Indicate() { }
        /// <summary>
        /// Copies eight attributes verbatim as strings. Each attribute must exist on the node: a
        /// missing one makes the Attributes indexer yield null, and reading InnerText then throws.
        /// </summary>
        public Indicate(XmlNode node)
        {       
            Name = node.Attributes["NAME"].InnerText;
            Father = node.Attributes["FATHER"].InnerText;
            Scode = node.Attributes["SCODE"].InnerText;
            BTN = node.Attributes["BTN"].InnerText;
            Item = node.Attributes["ITEM"].InnerText;
            Means = node.Attributes["MEANS"].InnerText;
            CType = node.Attributes["CTYPE"].InnerText;
            TrendType = node.Attributes["TRENDTYPE"].InnerText; 
        }
        public string Name { get; set; }
        public string Father { get; set; }
        public string Scode { get; set; }
        public string BTN { get; set; }
        public string Item { get; set; }
        public string Means { get; set; }
        public string CType { get; set; }
        public string TrendType { get; set; }
    }

    public class GetIndicate
    {
        public static XmlNodeList setIndicateXml()
        {
            doc.Load(Utility.mainPath + "update\\indicate.xml");
            return doc.GetElementsByTagName("SUBINDI");
        }
        /// <summary>
        /// Scans every SUBINDI node and keeps the last one whose BTN equals btn exactly. With no
        /// match it falls back to the first node, and with no nodes at all it returns null.
        /// </summary>
        public static XmlNode setIndicateXmlOne(string btn)
        {
            doc.Load(Utility.mainPath + "update\\indicate.xml"); 
            XmlNodeList childNodes = doc.GetElementsByTagName("SUBINDI");
            XmlNode ret = childNodes[0];
            foreach (XmlNode item in childNodes)
            {
                if (item.Attributes["BTN"].InnerText == btn)
                {
                    ret = item; 
                }
            }
            return ret; 
        }
        /// <summary>
        /// With XmlResolver set to null, external references in the file are not fetched while
        /// loading.
        /// </summary>
        static XmlDocument doc = new XmlDocument { XmlResolver = null }; 
    }

    public class IndicateCollection : Collection<Indicate>
    {
        public IndicateCollection() { }
        public IndicateCollection(XmlNodeList childNodes)
        {
            foreach (XmlNode item in childNodes)
            {
                Indicate ind = new Indicate(item);
                this.Add(ind);
            }
        }
        public IndicateCollection(XmlNodeList childNodes,string cname)
        {
            foreach (XmlNode item in childNodes)
            {            
                if (item.Attributes["CTYPE"].InnerText == cname)
                {
                    Indicate ind = new Indicate(item);
                    this.Add(ind);
                }
            }
        }
        public IndicateCollection(XmlNodeList childNodes, string cname,string  trend)
        {
            foreach (XmlNode item in childNodes)
            {     
                // Both comparisons are exact, case-sensitive string equality, and kept nodes stay
                // in document order.
                if (item.Attributes["CTYPE"].InnerText == cname && item.Attributes["TRENDTYPE"].InnerText == trend)
                {
                    Indicate ind = new Indicate(item);
                    this.Add(ind);
                }
            }
        }
    }
}
