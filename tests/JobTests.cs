/*
 * Tests for the library's indicator catalogue, draw records, x-axis labels, chart building, member
 * records and update routines, run on copies of the XML data found beside the test binaries. The
 * constructor copies that data into a new random temp folder and points Utility.mainPath at it, so
 * no test sees another's writes. Tests call findNumber for a lottery before asking for axis labels
 * or graphs. The update tests compare the root text of downloaded files with the site's copies,
 * read from a folder above the build output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Xml;
using CLine.Lib;
using Xunit;
using ZedGraph;

namespace CLine.Lib.Tests
{
    /// <summary>
    /// Each test runs on a fresh temp copy of the data that ships beside the library.
    /// </summary>
    public class JobTests
    {
        public JobTests()
        {
            // Every .xml file under the base directory is copied, however deep it sits.
            string shipped = AppDomain.CurrentDomain.BaseDirectory;
            string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            foreach (string file in Directory.GetFiles(shipped, "*.xml", SearchOption.AllDirectories))
            {
                // Cutting the base path, minus any trailing '/', keeps the leading separator and
                // subfolders: base "/bin/" and file "/bin/xml/a.xml" give temp + "/xml/a.xml".
                string target = temp + file.Substring(shipped.TrimEnd('/').Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // The trailing slash is needed because callers append names such as "xml/ssq_hz.xml"
            // directly.
            Utility.mainPath = temp + "/";
        }

        [Fact]
        public void IndicatorCatalogue()
        {
            // Three indicators in all. A category filter leaves two, and adding a group name
            // leaves one.
            Assert.Equal(3, new IndicateCollection(GetIndicate.setIndicateXml()).Count);
            Assert.Equal(new[] { "ssq_hz", "ssq_jo" }, new IndicateCollection(GetIndicate.setIndicateXml(), "双色球").Select(i => i.BTN));
            Indicate shape = new IndicateCollection(GetIndicate.setIndicateXml(), "双色球", "形态走势").Single();
            Assert.Equal("奇偶走势", shape.Name);
            Assert.Equal("福彩3D", new Indicate(GetIndicate.setIndicateXmlOne("fc3d_kd")).CType);
            // An unknown BTN falls back to the first indicator.
            Assert.Equal("ssq_hz", new Indicate(GetIndicate.setIndicateXmlOne("none")).BTN);
        }

        [Fact]
        public void DrawRecords()
        {
            KaiJiangCollection all = new KaiJiangCollection(GetKaiJiang.setKaiJiangXml());
            Assert.Equal(new[] { "双色球", "福彩3D" }, all.Select(k => k.Category));
            Assert.Equal("2", new KaiJiang(GetKaiJiang.setKaiJiangXmlOne("福彩3D")).CO);
            // An unknown category gives a record with a null Date rather than an exception.
            KaiJiang ssq = XmlBLL.toDate(Utility.mainPath + @"xml\kaijiang.xml", "双色球");
            Assert.Equal("2014010", ssq.Date);
            Assert.Equal("03 09 14 21 27 30+07", ssq.Number);
            Assert.Null(XmlBLL.toDate(Utility.mainPath + @"xml\kaijiang.xml", "none").Date);
        }

        [Fact]
        public void DrawAxisLayout()
        {
            XmlBLL.findNumber("双色球");
            // tobase adds the counts after each colon: 20 + 20 = 40.
            Assert.Equal(40, XmlBLL.tobase("2012:20;2013:20"));
            string[] labels = XmlBLL.xLabel("2012:20;2013:20", true);
            // xLabel gives ten more labels than tobase: 40 for 2012 and 2013, then 14001 to 14010,
            // up to the latest draw 2014010.
            Assert.Equal(50, labels.Length);
            Assert.Equal(new[] { "12001", "12020", "13001", "14001", "14010" }, new[] { labels[0], labels[19], labels[20], labels[40], labels[49] });

            XmlBLL.findNumber("福彩3D");
            // With false, even positions hold a bracketed running number and odd positions hold a
            // draw label. The window has 42 draws of 2012, from 358 - 42 + 1 = 317 on, then 358 of
            // 2013 and 3 of 2014: 403 pairs. So "13001" is at 2 × 42 + 1 = 85 and "14003" is at
            // 805.
            string[] columns = XmlBLL.xLabel("2012:358;2013:358", false);
            Assert.Equal(2 * 403, columns.Length);
            // The earliest year fills the start: 42 of its last draws are left after 2013 and 2014.
            Assert.Equal(new[] { "〖1〗", "12317", "13001", "14003" }, new[] { columns[0], columns[1], columns[85], columns[805] });
        }

        [Fact]
        public void XaxisSegmentWithoutCountThrows()
        {
            // The segment "2013" has no part after a colon, so reading its count throws.
            Assert.Throws<IndexOutOfRangeException>(() => XmlBLL.tobase("2012:20;2013"));
        }

        [Fact]
        public void TrendChart()
        {
            XmlBLL.findNumber("双色球");
            OwnZedGraph zgc = new OwnZedGraph();
            XmlBLL.CreateGraph(zgc, "ssq_hz", "和值走势", false);
            Assert.Equal("OwnZedGraph", zgc.Name);
            Assert.Equal(new[] { "红球和值", "蓝球和值" }, zgc.GraphPane.CurveList.Select(c => c.Label.Text));
            // Each curve gets one point per x label, 50 here.
            Assert.All(zgc.GraphPane.CurveList, c => Assert.Equal(50, c.Points.Count));
            Assert.Equal(Utility.colors[1], zgc.GraphPane.CurveList[1].Color);
            Assert.True(zgc.GraphPane.CurveList[0].IsToolTip);
            Assert.False(zgc.GraphPane.CurveList[0].IsSame);
            // The x scale ends ten units past the point count.
            Assert.Equal(50 + 10, zgc.GraphPane.XAxis.Scale.Max);
            Assert.Equal("和值走势", ((TextObj)zgc.GraphPane.GraphObjList[0]).Text);
            Assert.Equal(3, zgc.GraphPane.GraphObjList.Count);

            XmlBLL.findNumber("福彩3D");
            OwnZedGraph columns = new OwnZedGraph();
            XmlBLL.CreateGraph(columns, "fc3d_kd", "跨度走势", true);
            // Points and text labels both match the 806 entries that xLabel gives for this
            // lottery.
            Assert.Equal(806, columns.GraphPane.CurveList[0].Points.Count);
            Assert.Equal(806 + 10, columns.GraphPane.XAxis.Scale.Max);
            Assert.Equal(806, columns.GraphPane.XAxis.Scale.TextLabels.Length);
        }

        [Fact]
        public void MemberRecord()
        {
            // Fields are split on ';'. Group code 2 gives VIP会员, 1 gives 普通会员, and an empty code
            // gives 业务员.
            UserInfo user = new UserInfo("小王;1001;2;2014-03-01 08:30:00;1;0;12;2015-01-01");
            Assert.Equal("小王", user.nickName);
            Assert.Equal("VIP会员", user.Group);
            Assert.Equal(new DateTime(2014, 3, 1, 8, 30, 0), user.onLineDay);
            Assert.Equal(12m, user.CC);
            Assert.Equal("2015-01-01", user.YN);
            Assert.Equal("普通会员", new UserInfo("a;1;1;2014-03-01 08:30:00;1;0;0;x").Group);
            Assert.Equal("业务员", new UserInfo("a;1;;2014-03-01 08:30:00;1;0;0;x").Group);
        }

        [Fact]
        public void MemberRecordWithFewerThanEightFieldsThrows()
        {
            // With seven fields the constructor still reads an eighth, so it throws.
            Assert.Throws<IndexOutOfRangeException>(() => new UserInfo("小王;1001;2;2014-03-01 08:30:00;1;0;12"));
        }

        // The tests below need the stand-in site: run them through stubs/run.
        static string Rows(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // Only the root element's text is compared, so layout and attribute differences don't
            // count.
            return doc.DocumentElement.InnerText;
        }

        static string Site(string file)
        {
            return Rows(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/site/xml", file));
        }

        [Fact]
        public void IsNewComparesWithTheSite()
        {
            // True only when the site has a newer draw than the local record. An unknown lottery
            // gives false.
            Assert.True(XmlBLL.isNew("双色球"));
            Assert.False(XmlBLL.isNew("福彩3D"));
            Assert.False(XmlBLL.isNew("none"));
        }

        [Fact]
        public void DownloadXmlNamesEachFileOnTheSplash()
        {
            using (SplashScreenControl.SplashScreen splash = new SplashScreenControl.SplashScreen())
            {
                splash.Show();
                XmlBLL.downloadXml("双色球");
                // Controls[0] is the commentary label. It ends on the last file named, ssq_jo.xml.
                Assert.Equal("..下载ssq_jo.xml.", splash.Controls[0].Text);
            }
            Assert.Equal(Site("ssq_hz.xml"), Rows(Utility.mainPath + "xml/ssq_hz.xml"));
            Assert.Equal(Site("ssq_jo.xml"), Rows(Utility.mainPath + "xml/ssq_jo.xml"));
        }

        [Fact]
        public void UpDateTakesTheSiteDrawOnce()
        {
            // The site draw 2014011 replaces the local record, and the data files are downloaded
            // again.
            XmlBLL.upDate("双色球");
            KaiJiang ssq = new KaiJiang(GetKaiJiang.setKaiJiangXmlOne("双色球"));
            Assert.Equal(new[] { "2014011", "05 11 16 22 29 33+12" }, new[] { ssq.Date, ssq.Number });
            Assert.Equal(Site("ssq_jo.xml"), Rows(Utility.mainPath + "xml/ssq_jo.xml"));

            File.WriteAllText(Utility.mainPath + "xml/ssq_jo.xml", "<TABLE />");
            XmlBLL.upDate("双色球");
            // The second call leaves the file alone, because the local draw now matches the site.
            Assert.Equal("<TABLE />", File.ReadAllText(Utility.mainPath + "xml/ssq_jo.xml"));

            // A data file that can't be written fails the download, which upDate then reports.
            File.Delete(Utility.mainPath + "xml/ssq_jo.xml");
            Directory.CreateDirectory(Utility.mainPath + "xml/ssq_jo.xml");
            Assert.Throws<IOException>(() => XmlBLL.downloadXmlFiles("双色球"));
        }

        [Fact]
        public void UpDateAllUpdatesOnlyTheNewerLottery()
        {
            // The fc3d file is saved first so that the test can show upDateAll leaves it
            // unchanged.
            string fc3d = File.ReadAllText(Utility.mainPath + "xml/fc3d_kd.xml");
            XmlBLL.upDateAll();
            Assert.Equal(new[] { "2014011", "2014003" }, new KaiJiangCollection(GetKaiJiang.setKaiJiangXml()).Select(k => k.Date));
            Assert.Equal(Site("ssq_hz.xml"), Rows(Utility.mainPath + "xml/ssq_hz.xml"));
            Assert.Equal(fc3d, File.ReadAllText(Utility.mainPath + "xml/fc3d_kd.xml"));
        }

        [Fact]
        public void IsOnlineAgreesWithTheInterfaces()
        {
            // The expected value is true when any interface is up and is not a loopback.
            bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            Assert.Equal(up, Utility.isOnline());
        }

        [Fact]
        public void GetSelfIPReadsTheAddressInBrackets()
        {
            Assert.Equal("127.0.0.1", Utility.GetSelfIP());
        }
    }
}
