/*
 * Covers the ribbon add-in's startup and menu building, plus two helpers of the shared library.
 * Ribbon tests reset the static RibbonInspector first, so the tab and button lists read after the
 * call reflect only that call. The menu tests compare what was created against the XML that
 * defines it. HasDiscipline and IniHelper are checked through direct calls with hand-picked
 * inputs.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using WelviVio.LIB;
using Xunit;

namespace WelviVio.Tests
{
    public class PublicTests
    {
        [Fact]
        public void StartupUnderRefusingLicenceFails()
        {
            RibbonInspector.Reset();
            var driver = TestEnv.Dialogs();
            try
            {
                // With no dialog answers scripted, startup must return Failed and create no ribbon
                // tab.
                var result = new WelviVio.Public.Application().OnStartup(new UIControlledApplication(new Application()));
                Assert.Equal(Result.Failed, result);
                Assert.Empty(RibbonInspector.TabNames);
            }
            finally { driver.Stop(); }
        }

        [Fact]
        public void CreateTabsBuildsTheShippedMenu()
        {
            RibbonInspector.Reset();
            var menu = TestEnv.Data("WelviVioMenu.xml");
            // CreateTabs returns the panels it created. Their names must follow the XML's Panel
            // order, and each PushButton must point at BinLocation joined to its DllName by a
            // backslash, and at its ClassName.
            var panels = new WelviVio.Public.Ribbon().CreateTabs(new UIControlledApplication(new Application()), Product.BinLocation, new[] { menu }, Product.ResLocation);

            var xml = System.Xml.Linq.XElement.Load(menu);
            var tab = (string)xml.Elements().First().Attribute("Name");
            Assert.Contains(tab, RibbonInspector.TabNames);
            Assert.Equal(xml.Descendants("Panel").Select(p => (string)p.Attribute("Name")), panels.Select(p => p.Name));
            var buttons = panels.SelectMany(p => RibbonInspector.PushButtons(p)).ToList();
            foreach (var x in xml.Descendants("PushButton"))
            {
                var b = buttons.Single(pb => pb.Name == (string)x.Attribute("Name"));
                Assert.Equal(Product.BinLocation + "\\" + (string)x.Attribute("DllName"), b.AssemblyName);
                Assert.Equal((string)x.Attribute("ClassName"), b.ClassName);
            }
        }

        [Fact]
        public void MenuMergeKeepsTheFirstFilesLeaf()
        {
            var first = TestEnv.TempFile(".xml");
            var second = TestEnv.TempFile(".xml");
            File.WriteAllText(first, "<R><Tab Name='T'><Panel Name='P'><PushButton Name='A' Text='A' DllName='One.dll' ClassName='One.A' /></Panel></Tab></R>");
            File.WriteAllText(second, "<R><Tab Name='T'><Panel Name='P'><PushButton Name='A' Text='A' DllName='Two.dll' ClassName='Two.A' /><PushButton Name='B' Text='B' DllName='Two.dll' ClassName='Two.B' /></Panel></Tab></R>");

            // The missing third path must be skipped. Both files define tab T, panel P and button
            // A. The merge keeps one tab, takes A from the first file (One.A) and adds B, which
            // only the second file has.
            var infos = new WelviVio.Public.Ribbon().GetHYMenuInfos(new[] { first, second, "missing.xml" }, "bin", "res");

            var commands = infos.TableInofList.Single().CommandInfoList;
            Assert.Equal(new[] { "One.A", "Two.B" }, commands.Select(c => c.ClassName));
        }

        [Fact]
        public void HasDisciplineReadsOneBitPerDiscipline()
        {
            // The expected values fit discipline d reading bit d − 1 of the mask. 14 is binary
            // 1110, so disciplines 2 and 4 are set and 1 is not. 2 (binary 10) lacks discipline 3,
            // and discipline 0 is false even for 31, which has all five low bits set.
            Assert.True(WelviVio.Public.Application.HasDiscipline(14, 2));
            Assert.True(WelviVio.Public.Application.HasDiscipline(14, 4));
            Assert.False(WelviVio.Public.Application.HasDiscipline(14, 1));
            Assert.False(WelviVio.Public.Application.HasDiscipline(2, 3));
            Assert.False(WelviVio.Public.Application.HasDiscipline(31, 0));
        }

        [Fact]
        public void IniHelperGivesDefaultsAndKeepsWrites()
        {
            var file = TestEnv.TempFile(".ini");
            Assert.Equal("def", IniHelper.GetSetting("S", "K", file, "def"));
            IniHelper.WriteSetting("S", "K", "v1", file);
            IniHelper.WriteSetting("S", "N", 7, file);
            IniHelper.WriteSetting("Other", "K", "v2", file);
            // This lowercase write must replace the value under S/K, so section and key names
            // match regardless of case.
            IniHelper.WriteSetting("s", "k", "v3", file);
            Assert.Equal("v3", IniHelper.GetSetting("S", "K", file, "def"));
            Assert.Equal("v2", IniHelper.GetSetting("Other", "K", file, "def"));
            Assert.Equal(7, IniHelper.GetIntSetting("S", "N", file, -1));
            // K now holds v3, which is not an integer, so the int getter falls back to its
            // default.
            Assert.Equal(-1, IniHelper.GetIntSetting("S", "K", file, -1));
            Assert.Equal("def", IniHelper.GetSetting("S", "Missing", file, "def"));
        }
    }
}
