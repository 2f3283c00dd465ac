/*
 * Loads Generic.xaml from the test output folder and uses LINQ to XML to check that each control's
 * style template declares, by x:Name, every part listed in Expected with the listed element type,
 * and that any cmbCountOfPage list runs 15, 20, 25 and so on. A second test checks the template
 * that NovaPagination's style sets when IsSimple is True. Element types are compared by local name
 * only, so the prefix is not checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Common.Controls.Tests
{
    /// <summary>
    /// The controls fetch their template parts by name and cast them; a part that is renamed,
    /// dropped, retyped or nested in another template leaves the control unwired.
    /// </summary>
    public class GenericXamlTests
    {
        /// <summary>
        /// Styles and controls live in the presentation namespace, while x:Name lives in the xaml
        /// namespace; a plain Name attribute is not counted as a part.
        /// </summary>
        private static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// The eleven buttons of the full pager layout.
        /// </summary>
        private static readonly string[] FullPager =
        {
            "btnPrev", "btnOne", "btnDotPrev", "btnCenterOne", "btnCenterTwo", "btnCenterThree",
            "btnCenterFour", "btnCenterFive", "btnDotNext", "btnLast", "btnNext",
        };

        /// <summary>
        /// The seven buttons of the simple layout, suffixed "S", which NovaDataGrid's template must
        /// also hold.
        /// </summary>
        private static readonly string[] SimplePager =
        {
            "btnPrevS", "btnCenterOneS", "btnCenterTwoS", "btnCenterThreeS", "btnCenterFourS",
            "btnCenterFiveS", "btnNextS",
        };

        /// <summary>
        /// Flattens groups into a part-to-type map; for example, (["a", "b"], "Button") gives
        /// a→Button and b→Button. A name listed twice makes ToDictionary throw.
        /// </summary>
        private static Dictionary<string, string> Parts(params (string[] Names, string Type)[] groups)
        {
            return groups.SelectMany(g => g.Names.Select(n => (n, g.Type))).ToDictionary(p => p.n, p => p.Type);
        }

        /// <summary>
        /// Each key must match the TargetType text "{x:Type local:Key}" exactly.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> Expected =
            new Dictionary<string, Dictionary<string, string>>
            {
                ["NovaDataGrid"] = Parts((FullPager, "Button"), (SimplePager, "Button"),
                    (new[] { "cmbCountOfPage" }, "ComboBox"), (new[] { "DG_ScrollViewer" }, "ScrollViewer")),
                ["NovaPagination"] = Parts((FullPager, "Button"), (new[] { "cmbCountOfPage" }, "ComboBox")),
                ["NovaNumberField"] = Parts((new[] { "addButton", "reduceButton" }, "Button"),
                    (new[] { "PART_ContentHost" }, "ScrollViewer")),
                ["NovaNumberNullableField"] = Parts((new[] { "addButton", "reduceButton" }, "Button"),
                    (new[] { "PART_ContentHost" }, "ScrollViewer")),
                ["NovaHexBox"] = Parts((new[] { "tb_hexMain" }, "TextBox")),
                ["NovaPageControl"] = Parts((new[] { "catelogyText", "tb_Back" }, "TextBlock"),
                    (new[] { "controlGrid" }, "Grid")),
                ["NovaComboBoxWithIcon"] = Parts((new[] { "PART_Popup" }, "Popup"),
                    (new[] { "PART_EditableTextBox" }, "TextBox")),
            };

        [Fact]
        public void EachControlTemplateHoldsThePartsItsCodeFetches()
        {
            var doc = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Generic.xaml"));
            foreach (var control in Expected)
            {
                // Only top-level styles are searched, and two styles for one control make
                // SingleOrDefault throw.
                var style = doc.Root.Elements(Wpf + "Style")
                    .SingleOrDefault(s => (string)s.Attribute("TargetType") == "{x:Type local:" + control.Key + "}");
                Assert.True(style != null, "no style for " + control.Key);
                // Only the first ControlTemplate of the style, in document order, is checked. Two
                // parts with the same x:Name in it make ToDictionary throw.
                var template = style.Descendants(Wpf + "ControlTemplate").First();

                // Only the parts of the control's own template, not of a template nested in it.
                var parts = template.Descendants()
                    .Where(e => e.Attribute(X + "Name") != null)
                    .Where(e => e.Ancestors().First(a => a.Name.LocalName.EndsWith("Template")) == template)
                    .ToDictionary(e => (string)e.Attribute(X + "Name"), e => e.Name.LocalName);

                // Parts beyond those listed are allowed here.
                foreach (var part in control.Value)
                {
                    Assert.True(parts.TryGetValue(part.Key, out var type), control.Key + " has no part " + part.Key);
                    Assert.True(part.Value == type, control.Key + "." + part.Key + " is a " + type + ", not a " + part.Value);
                }

                // The page-size box: the code takes 15 + 5 × SelectedIndex rows a page.
                var pageSizes = template.Descendants(Wpf + "ComboBox")
                    .Where(e => (string)e.Attribute(X + "Name") == "cmbCountOfPage")
                    .SelectMany(e => e.Elements(Wpf + "ComboBoxItem"))
                    .Select(e => int.Parse((string)e.Attribute("Content")))
                    .ToList();
                // A control with no cmbCountOfPage yields an empty list and passes; items 15, 20,
                // 25 pass, items 15, 25 fail, and non-numeric Content makes int.Parse throw.
                Assert.Equal(pageSizes.Select((_, i) => 15 + 5 * i), pageSizes);
            }
        }

        /// <summary>
        /// NovaPagination looks up the parts of one layout when its template is applied; the style
        /// swaps in the five-button template on IsSimple, so that the other layout is looked up and
        /// wired again on fresh buttons.
        /// </summary>
        [Fact]
        public void PaginationSwapsToTheSimpleTemplateOnIsSimple()
        {
            var doc = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Generic.xaml"));
            var style = doc.Root.Elements(Wpf + "Style")
                .Single(s => (string)s.Attribute("TargetType") == "{x:Type local:NovaPagination}");
            // The trigger's Value must be the text "True", and Single throws if no such template
            // or more than one is found.
            var simple = style.Elements(Wpf + "Style.Triggers").Elements(Wpf + "Trigger")
                .Where(t => (string)t.Attribute("Property") == "IsSimple" && (string)t.Attribute("Value") == "True")
                .Elements(Wpf + "Setter").Where(t => (string)t.Attribute("Property") == "Template")
                .Descendants(Wpf + "ControlTemplate").Single();

            // Unlike the first test, this counts named elements at any depth, nested templates
            // included.
            var parts = simple.Descendants().Where(e => e.Attribute(X + "Name") != null)
                .ToDictionary(e => (string)e.Attribute(X + "Name"), e => e.Name.LocalName);
            // Expected holds eleven buttons less four, so seven (btnPrev, five centre buttons and
            // btnNext), plus the combo box, eight parts in all.
            var expected = FullPager.Except(new[] { "btnOne", "btnDotPrev", "btnDotNext", "btnLast" })
                .ToDictionary(n => n, n => "Button");
            expected["cmbCountOfPage"] = "ComboBox";
            // The two maps must match exactly, so an extra named element fails as well as a
            // missing one.
            Assert.Equal(expected.OrderBy(p => p.Key), parts.OrderBy(p => p.Key));
        }
    }
}
