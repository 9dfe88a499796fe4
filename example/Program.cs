using System;
using System.Windows.Forms;
using CLine.Lib;

namespace CLine.Example
{
    static class Program
    {
        /// <summary>
        /// Updates the data files when online, then opens the trend charts of the lottery named in
        /// the arguments, or of the first one in xml\kaijiang.xml: one tab for each of its indicators.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            SplashScreenControl.SplashScreen splash = new SplashScreenControl.SplashScreen();
            splash.Show();
            if (Utility.isOnline())
            {
                XmlBLL.upDateAll();
            }
            splash.Close();
            string caipiao = args.Length > 0 ? args[0] : new KaiJiangCollection(GetKaiJiang.setKaiJiangXml())[0].Category;
            XmlBLL.findNumber(caipiao);
            KaiJiang kaiJiang = new KaiJiang(GetKaiJiang.setKaiJiangXmlOne(caipiao));

            Form form = new Form { Text = caipiao + " " + kaiJiang.Date + " " + kaiJiang.Number, Width = 900, Height = 500 };
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (Indicate indicate in new IndicateCollection(GetIndicate.setIndicateXml(), caipiao))
            {
                TabPage page = new TabPage(indicate.Name);
                OwnZedGraph zgc = new OwnZedGraph { Dock = DockStyle.Fill };
                XmlBLL.CreateGraph(zgc, indicate.BTN, indicate.Name, kaiJiang.CO != "null");
                page.Controls.Add(zgc);
                tabs.TabPages.Add(page);
            }
            form.Controls.Add(tabs);
            Application.Run(form);
        }
    }
}
