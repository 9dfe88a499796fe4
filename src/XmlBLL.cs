/*
 * Builds ZedGraph trend charts for a lottery from local XML files and refreshes those files from
 * the location under Utility.xmlDataPage. findNumber reads the latest draw and stores a draw
 * count, a column count and two label arrays in static fields. CreateGraph then uses those fields
 * to set the visible X range and text labels, and ToLineItem adds one curve per ROW, each prefixed
 * with matching data from the before folder. upDate uses isNew to compare dates, downloads the
 * listed files through replaceXml and copies the fetched entry into the local kaijiang.xml;
 * upDateAll runs it for every category. Because the chart state is static, findNumber must run for
 * the lottery being drawn before CreateGraph.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using ZedGraph;
using System.IO;
using System.Drawing;

namespace CLine.Lib
{
    public class XmlBLL
    {
        public XmlBLL()
        {
        }
        /// <summary>
        /// Chart state shared by findNumber, xLabel and CreateGraph. lnum is the number read from
        /// the latest date, col is the slot count per draw in the columned layout, and xAxisNumber
        /// is the label count of the plain layout. Being static, they hold whatever the last
        /// findNumber call read.
        /// </summary>
        static int xAxisNumber, lnum, col;
        /// <summary>
        /// 得到数据的期号和长度
        /// Reads the latest draw for the lottery and sets the static fields the chart uses. Order
        /// matters: col and lnum must be set before xLabel(false), and xAxisNumber before
        /// xLabel(true), because xLabel reads them to size its array.
        /// </summary>
        /// <param name="caipiao">彩票名称</param>
        public static void findNumber(string caipiao)
        {
            //找到开奖信息
            KaiJiang kaiJiang = new KaiJiang(GetKaiJiang.setKaiJiangXmlOne(caipiao));
            string date = kaiJiang.Date;
            // The three characters after the first four of Date become lnum, so a Date of
            // "2013050" gives 50; a shorter Date throws.
            lnum = Convert.ToInt32(date.Substring(4, 3));
            // When CO is the text "null", col and xAxisLabelC keep what an earlier call left: 0
            // and null on the first call.
            if (kaiJiang.CO != "null")
            {
                col = Convert.ToInt32(kaiJiang.CO);
                xAxisLabelC = xLabel(kaiJiang.Xaxis, false);
            }
            // Plain layout length: for lnum 2 and Xaxis "ab12:3;ab13:2" this is 2 + 5 = 7.
            xAxisNumber = lnum+tobase(kaiJiang.Xaxis);
            xAxisLabel = xLabel(kaiJiang.Xaxis, true);

        }
        /// <summary>
        /// 计算数组长度
        /// </summary>
        /// <param name="xaxis"></param>
        /// <returns></returns>
        public static int tobase(string xaxis)
        {
            int length = 0;
            // Sums the counts after ':' in each ';'-separated name:count entry, so "ab12:3;ab13:2"
            // gives 5. An entry without ':', including an empty Xaxis, has no second field and
            // throws.
            string[] categories = xaxis.Split(';');
            for (int i = 0; i <= categories.Length - 1; ++i)
            {
                string[] category = categories[i].Split(':');
                length += Convert.ToInt32(category[1]);
            }
            return length;
        }

        /// <summary>
        /// 创建图像
        /// </summary>
        /// <param name="zgc">zedgraph控件</param>
        /// <param name="xname">xml文件名</param>
        /// <param name="trend">title</param>
        /// <param name="co">控制XAisx</param>
        public static void CreateGraph(OwnZedGraph zgc, string xname, string trend, bool co)
        {
            GraphPane graph = zgc.GraphPane;

            // When co is true, the range follows the columned array from xLabel(..., false), whose
            // length is col * (400 + lnum). It ends 10 past that length and starts 170 before it,
            // so the last 180 slots show first; with col 2 and lnum 2 the length is 804 and the
            // range is 634 to 814.
            if (co == true)
            {
                graph.XAxis.Scale.Min = col * (400 + lnum) - 170;
                graph.XAxis.Scale.Max = col * (400 + lnum) + 10;

                graph.XAxis.Scale.TextLabels = xAxisLabelC;
            }
            else
            {
                // The plain layout is sized the same way from xAxisNumber, so with 7 labels the
                // range is -163 to 17.
                graph.XAxis.Scale.Min = xAxisNumber - 170;
                graph.XAxis.Scale.Max = xAxisNumber + 10;

                graph.XAxis.Scale.TextLabels = xAxisLabel;
            }

            //画线
            ToLineItem(xname, graph);

            //右上方标题
            TextObj title = new TextObj(trend, 1, 0, CoordType.ChartFraction);
            title.FontSpec.FontColor = Color.White;
            title.FontSpec.Size = 13;
            title.Location.AlignH = AlignH.Right;
            title.Location.AlignV = AlignV.Center;
            title.FontSpec.Fill = new Fill(Color.DarkOrange);
            title.FontSpec.StringAlignment = StringAlignment.Center;
            title.FontSpec.Border.IsVisible = false;
            graph.GraphObjList.Add(title);

            // The copy takes over the orange title's text and settings, then is recoloured black
            // and moved 0.005 left and 0.01 along Y in chart fractions.
            TextObj title1 = new TextObj(title);
            title1.FontSpec.FontColor = Color.Black;
            title1.FontSpec.Fill = new Fill(Color.Black);
            title1.Location.X -= 0.005;
            title1.Location.Y += 0.01;
            graph.GraphObjList.Add(title1);

            //坐标下的说明
            TextObj tips1 = new TextObj("小贴士：用鼠标框选放大；按住Ctrl键拖动；鼠标右键可选'还原'、'截图'等功能", 0.06, 0);
            tips1.Location.AlignH = AlignH.Left;
            tips1.Location.AlignV = AlignV.Center;
            tips1.FontSpec.Fill = new Fill(Color.White, Color.PowderBlue, 45f);
            tips1.FontSpec.StringAlignment = StringAlignment.Center;
            // The tip's 0.06, 0 position counts as chart fractions only once this frame is set.
            tips1.Location.CoordinateFrame = CoordType.ChartFraction;
            graph.GraphObjList.Add(tips1);
            // AxisChange recalculates the axes after the curves and objects are added.
            zgc.AxisChange();
        }
        /// <summary>
        /// 画线
        /// </summary>
        /// <param name="xname">xml文件名</param>
        /// <param name="myPane"></param>
        /// <returns></returns>
        public static LineItem[] ToLineItem(string xname, GraphPane myPane)
        {
            string legend = "";//lsend 线条名称
            string xmlvalue = "";//数值集
            XmlDocument mydoc = new XmlDocument();
            // Each ROW of xml\<xname>.xml becomes one curve: its VALUE attribute is the legend and
            // its text holds x,y pairs separated by ';'.
            mydoc.Load(Utility.mainPath + @"xml\" + xname + ".xml");
            XmlElement myElement = mydoc.DocumentElement;
            XmlNodeList nodelist = myElement.GetElementsByTagName("ROW");//表中行数  
            int nodeLen = nodelist.Count;
            LineItem[] myCurve = new LineItem[nodeLen];

            int i = 0;
            foreach (XmlNode xn in nodelist)
            {
                PointPairList list = new PointPairList();
                if (xn is XmlElement)
                {
                    XmlElement my = (XmlElement)xn;
                    legend = my.GetAttribute("VALUE");//属性VALUE的值      

                    xmlvalue = my.InnerText;//对象值--数值集
                    // The before text is placed in front of the current points with nothing added
                    // between them, so "1,5;" followed by "2,7" gives "1,5;2,7".
                    string value = loadBefore(xname, legend) + xmlvalue;

                    // Every segment must hold two numbers, which are parsed with the current
                    // culture; an empty segment, such as one left by a trailing ';', throws.
                    foreach (string pValue in value.Split(';'))
                    {
                        string[] xyValue = pValue.Split(',');
                        list.Add(Convert.ToDouble(xyValue[0]), Convert.ToDouble(xyValue[1]));
                    }
                    // Colours are picked by row position, so row i uses Utility.colors[i]. The
                    // curve is added to myPane here, and the returned array only mirrors it.
                    myCurve[i] = myPane.AddCurve(legend, list, Utility.colors[i], SymbolType.None);
                    myCurve[i].Line.IsAntiAlias = true;
                    myCurve[i].IsSame = false;
                    myCurve[i].IsToolTip = true;
                }
                // i advances for every node, which keeps the array slots aligned with row
                // positions.
                i++;
            }
            return myCurve;
        }
        /// <summary>
        /// 记录前无遗漏数据
        /// </summary>
        /// <param name="xname"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string loadBefore(string xname, string value)
        {
            string xmlvalue = "";//数值集
            XmlDocument mydoc = new XmlDocument();
            // A missing before file makes Load throw, which also ends ToLineItem and CreateGraph.
            mydoc.Load(Utility.mainPath + @"xml\before\" + xname + ".xml");
            XmlElement myElement = mydoc.DocumentElement;
            XmlNodeList nodelist = myElement.GetElementsByTagName("ROW");//表中行数 
            foreach (XmlNode xn in nodelist)
            {
                XmlElement xe = (XmlElement)xn;
                // The loop has no break, so when several ROWs share a VALUE the last one wins;
                // with no match the empty string comes back and the curve has only current points.
                if (xe.GetAttribute("VALUE") == value)
                {
                    xmlvalue = xe.InnerText;
                }
            }
            return xmlvalue;
        }
        /// <summary>
        /// 对应彩种的开奖号码
        /// </summary>
        /// <returns></returns>
        public static KaiJiang toDate(string strPath, string caipiao)
        {
            KaiJiang myKaiJiang = new KaiJiang();
            XmlDocument mydoc = new XmlDocument();
            // XmlDocument.Load accepts either a file path or a URI string; isNew and upDate pass
            // the kaijiang.xml under Utility.xmlDataPage.
            mydoc.Load(strPath);
            XmlElement myElement = mydoc.DocumentElement;
            KaiJiangCollection kaijiangCol = new KaiJiangCollection(myElement.GetElementsByTagName("CAIPIAO"));
            foreach (KaiJiang kaijiang in kaijiangCol)
            {
                string category = kaijiang.Category;
                // The first CAIPIAO entry whose Category equals caipiao is taken.
                if (category != null && category == caipiao)
                {
                    myKaiJiang = kaijiang;
                    break;
                }
            }
            // With no match, callers receive a freshly constructed default KaiJiang.
            return myKaiJiang;
        }

        /// <summary>
        /// 不同判断是否为最新
        /// </summary>
        /// <param name="caipiao"></param>
        /// <returns></returns>
        public static bool isNew(string caipiao)
        {
            try
            {
                string date0 = "";
                string date1 = "";
                date0 = toDate(Utility.xmlDataPage + @"/xml/kaijiang.xml", caipiao).Date;
                KaiJiang kaiJiang = new KaiJiang(GetKaiJiang.setKaiJiangXmlOne(caipiao));
                // date0 comes from the kaijiang.xml under xmlDataPage and date1 from GetKaiJiang.
                // Both drop their first two characters and are compared as integers: for date1
                // "2013050" and date0 "2013051", 13051 > 13050, so the result is true, while equal
                // or smaller gives false.
                date1 = kaiJiang.Date;
                //比较时后6位或8位大小
                if (Convert.ToInt32(date1.Substring(2)) >= Convert.ToInt32(date0.Substring(2)))
                {//不是最新
                    return false;
                }
                return true;
            }
            catch 
            {
                // Any failure, such as a load error, a date that is too short or a tail beyond
                // Int32, reports false; upDate then updates only when the local kaijiang.xml is
                // missing.
                return false;
            }
        }
        /// <summary>
        /// 下载各Xml文件
        /// </summary>
        /// <param name="caipiao"></param>
        public static void downloadXml(string caipiao)
        {
            // 下载或更新xml文件
            XmlDocument indicate = new XmlDocument();
            // SUBINDI elements list the files per lottery: CTYPE holds the lottery and BTN the
            // file name.
            indicate.Load(Utility.mainPath + @"update\indicate.xml");
            XmlElement iElement = indicate.DocumentElement;
            XmlNodeList nodelist = iElement.GetElementsByTagName("SUBINDI");//表中行数  
            foreach (XmlNode xn in nodelist)
            {
                XmlElement xe = (XmlElement)xn;
                if (xe.GetAttribute("CTYPE") == caipiao)
                {
                    XmlDocument eachDoc = new XmlDocument();
                    string btn = xe.GetAttribute("BTN");
                    SplashScreenControl.SplashScreen.SetCommentaryString("..下载" + btn + ".xml.");
                    // The file is fetched before the folder check runs, and a load failure
                    // propagates to the caller.
                    eachDoc.Load(Utility.xmlDataPage + @"/xml/" + btn + ".xml");
                    if (eachDoc != null)
                    {
                        // A BTN whose resolved path leaves the local xml folder, such as one
                        // containing ..\, is skipped rather than written.
                        if (!isInXmlFolder(Utility.mainPath + @"xml\" + btn + ".xml"))
                        {
                            continue;
                        }
                        replaceXml(eachDoc, Utility.mainPath + @"xml\" + btn + ".xml");
                    }
                }
            }
        }
        /// <summary>
        /// 下载每种彩票所有xml
        /// </summary>
        /// <param name="caipiao"></param>
        public static void downloadXmlFiles(string caipiao)
        {
            IndicateCollection indiCol = new IndicateCollection(GetIndicate.setIndicateXml(),caipiao);
            foreach (Indicate indicate in indiCol)
            {
                string btn = indicate.BTN;
                XmlDocument eachDoc = new XmlDocument();
                // Works like downloadXml, but the list comes from IndicateCollection and no splash
                // text is shown. The first failure ends the loop and leaves earlier files already
                // replaced.
                eachDoc.Load(Utility.xmlDataPage + @"/xml/" + btn + ".xml");
                if (eachDoc != null)
                {
                    if (!isInXmlFolder(Utility.mainPath + @"xml\" + btn + ".xml"))
                    {
                        continue;
                    }
                    replaceXml(eachDoc, Utility.mainPath + @"xml\" + btn + ".xml");
                }
            }

        }
        private static bool isInXmlFolder(string path)
        {
            string baseDir = Path.GetFullPath(Utility.mainPath + @"xml\");
            string fullPath = Path.GetFullPath(path);
            // GetFullPath resolves .. segments and keeps the base's trailing backslash, so
            // xml\a.xml matches while a sibling folder such as xml2\a.xml does not; case is
            // ignored.
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Saves the document beside the file at path and replaces that file only after the save
        /// succeeded, so a failed write leaves the old file in place and reaches the caller.
        /// </summary>
        private static void replaceXml(XmlDocument doc, string path)
        {
            // Save overwrites any .new file left over from an earlier run.
            doc.Save(path + ".new");
            if (File.Exists(path))
            {
                // File.Move does not overwrite an existing target, so the old file is deleted
                // first; between the two calls the target is briefly absent.
                File.Delete(path);
            }
            File.Move(path + ".new", path);
        }
        /// <summary>
        /// 彩票数据更新
        /// </summary>
        /// <param name="caipiao"></param>
        public static void upDate(string caipiao)
        {
            try
            {
                // Updates when the xmlDataPage date is newer or when no local kaijiang.xml exists.
                if (isNew(caipiao) || !File.Exists(Utility.mainPath + @"xml\kaijiang.xml"))
                {
                    SplashScreenControl.SplashScreen.SetCommentaryString("..更新" + caipiao + "分析数据.");
                    // The data files are replaced first. If a later step fails they stay replaced,
                    // while kaijiang.xml keeps its old entry.
                    downloadXmlFiles(caipiao);
                    SplashScreenControl.SplashScreen.SetCommentaryString("..更新" + caipiao + "配置.");
                    KaiJiang kaijiang = toDate(Utility.xmlDataPage + @"/xml/kaijiang.xml", caipiao);
                    XmlDocument mydoc = new XmlDocument();
                    mydoc.Load(Utility.mainPath + @"xml\kaijiang.xml");
                    XmlNodeList nodeList = mydoc.GetElementsByTagName("CAIPIAO");
                    foreach (XmlNode nodeName in nodeList)
                    {
                        // An entry without a CATEGORY attribute throws into the catch; if no entry
                        // matches, the file is saved unchanged.
                        if (nodeName.Attributes["CATEGORY"].InnerText == caipiao)
                        {
                            XmlElement nameXe = (XmlElement)nodeName;
                            nameXe.SetAttribute("LOGO", kaijiang.Logo);
                            nameXe.SetAttribute("CO", kaijiang.CO);
                            nameXe.SetAttribute("XAXIS", kaijiang.Xaxis);
                            // The date and the number are found by position as the first and
                            // second child. XmlDocument drops whitespace-only nodes by default, so
                            // indentation does not shift them.
                            nameXe.ChildNodes[0].InnerText = kaijiang.Date;
                            nameXe.ChildNodes[1].InnerText = kaijiang.Number;
                            break;
                        }
                    }
                    mydoc.Save(Utility.mainPath + @"xml\kaijiang.xml");
                }
            }
            catch 
            {
                // Every failure in the block, from download to save, ends here with one message
                // and is not rethrown.
                MessageBox.Show("数据从官网更新出错，请检查您的网络链接是否正确，或者联系官网。");
            }
        }
        /// <summary>
        /// 更新全部数据
        /// </summary>
        public static void upDateAll()
        {
            KaiJiangCollection kaijiangColl = new KaiJiangCollection(GetKaiJiang.setKaiJiangXml());
            foreach (KaiJiang kaijiang in kaijiangColl)
            {
                // Because upDate catches its own errors, a failing lottery shows its message and
                // the loop moves on to the next category.
                upDate(kaijiang.Category);
            }
        }
        /// <summary>
        /// Label arrays for the plain and columned layouts. findNumber fills them through xLabel,
        /// and CreateGraph hands them to the X axis.
        /// </summary>
        private static string[] xAxisLabel = null;
        private static string[] xAxisLabelC = null;
      
        /// <summary>
        /// 画图像XAxis标签
        /// </summary>
        /// <param name="xaxis"></param>
        /// <returns></returns>
        public static string[] xLabel(string xaxis, bool co)
        {
            string[] labels = null;

            string[] categories = xaxis.Split(';');
            string[] lastCategory = categories[categories.Length - 1].Split(':');
            // lastName is the last category's name after its first two characters, plus one, so
            // "ab12:3;ab13:2" gives "14". It labels the lnum draws that follow all categories; a
            // non-numeric tail throws.
            string lastName = Convert.ToString(Convert.ToInt32(lastCategory[0].Substring(2)) + 1);//最后一个分类的第一个名字
            if (co == true)
            {
                labels = new string[xAxisNumber];
                int i = 0;
                for (int j = 0; j <= categories.Length - 1; ++j)
                {
                    string[] category = categories[j].Split(':');

                    for (int z = 1; z <= Convert.ToInt32(category[1]); ++z)
                    {
                        // Each label is the name tail plus a three-digit count. With lnum 2 and
                        // the sample Xaxis the seven labels are 12001, 12002, 12003, 13001, 13002,
                        // 14001 and 14002; counts above 999 give longer labels, because PadLeft
                        // never truncates.
                        labels[i] = category[0].Substring(2) + Convert.ToString(z).PadLeft(3, '0');
                        ++i;
                    }
                }
                // The remaining lnum slots get lastName labels numbered from 1.
                for (int j = i; j <= xAxisNumber - 1; ++j)
                {
                    labels[j] = lastName + Convert.ToString(j - i + 1).PadLeft(3, '0');
                }
            }
            else//带列
            {
                // With columns, every draw takes col slots: col-1 markers 〖1〗 to 〖col-1〗 followed by one
                // draw label. The array is filled from the end backwards.
                int j = col * 400 + col * lnum;//总数
                // Trace for col 2, lnum 2 and the sample Xaxis: j starts at 804, the lnum draws
                // fill slots 800 to 803 as 〖1〗, 14001, 〖1〗, 14002, and j falls to 800. A col of 0
                // gives an empty array.
                labels = new string[j];
                for (int i = lnum; i >= 1; --i)
                {
                    for (int z = col; z >= 1; z--)//列数
                    {
                        if (z <= col - 1)
                        {
                            labels[j - 1] = "〖" + Convert.ToString(z) + "〗";
                            --j;
                        }
                        else
                        {
                            labels[j - 1] = lastName + Convert.ToString(i).PadLeft(3, '0');
                            --j;
                        }
                    }
                }
                // Earlier categories are then filled from the last one back to index 0, and filling
                // stops once the start of the array is reached.
                for (int i = categories.Length - 1; i >= 0; --i)//每个分类数据
                {
                    // Continuing the trace, ab13 fills slots 796 to 799 and ab12 fills 790 to 795;
                    // slots below 790 stay null when the categories hold fewer than 400 draws.
                    string[] category = categories[i].Split(':');
                    for (int s = Convert.ToInt32(category[1]); s >= 1; --s)
                    {
                        // j falls by col per draw from a multiple of col, so when the array is
                        // full it reaches exactly 0. The break leaves only the current category,
                        // and each later category breaks on its first draw.
                        if (j < 1)
                        {
                            break;
                        }
                        for (int z = col; z >= 1; --z)
                        {
                            if (z <= col - 1)
                            {
                                labels[j - 1] = "〖" + Convert.ToString(z) + "〗";
                                --j;
                            }
                            else
                            {
                                labels[j - 1] = category[0].Substring(2) + Convert.ToString(s).PadLeft(3, '0');
                                --j;
                            }
                        }
                    }
                }
            }

            return labels;
        }

    }
}
