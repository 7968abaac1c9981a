/*
 * Runs each job of one shared host with command-line style arguments and checks the text it
 * returns. The host is started once in a static field, and every fact goes through Run, so any
 * state the host keeps between runs carries over from one fact to the next. Lines builds the
 * expected text so that a check matches whole consecutive lines. Results print as severity, code
 * and message joined by spaces, so "validate: Success 0 " ends with a space because the message is
 * empty.
 */
using System;
using Welririx.Resources.Example;
using Xunit;

namespace Welririx.Resources.Tests
{
    /// <summary>
    /// Each job through the example's host, as the program joins it, on the shipped data.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Started when the class is first used; the same instance serves every fact, which relies
        /// on the host accepting repeated Run calls.
        /// </summary>
        private static readonly Host s_Host = Host.Start();

        private static string Run(params string[] args)
        {
            return s_Host.Run(args);
        }

        /// <summary>
        /// Every line, the last one included, is ended with Environment.NewLine; for example,
        /// Lines("a", "b") gives "a", newline, "b", newline. A trailing newline keeps "primary-key:
        /// 4" from also matching "primary-key: 42".
        /// </summary>
        private static string Lines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        [Fact]
        public void ControlShowsTheBoundNumberWithTheContainerSettings()
        {
            Assert.Contains("text: 10-110000-520000-P1-A2", Run("control", "--key", "3"));
            Assert.Contains("text: 20-110000-510000-P3-A1", Run("control", "--number", "20-110000-510000-P3-A1"));
            // "Severe 3 ..." is the Result's ToString: severity, then code, then message.
            Assert.Contains("result: Severe 3 Control is bound to an unknown type", Run("control", "--key-text", "3"));
            Assert.Contains(Lines("enabled: False", "required: True", "disabled-can-edit: False", "label: Budget", "bind: Budget.Code"),
                Run("control", "--disabled", "--required", "--label", "Budget"));
            Assert.Contains(Lines("disabled-can-edit: True", "label: ", "bind: BudgetNumber.Code", "moniker: Welririx.Resources.BudgetNumber"),
                Run("control", "--info", "--search-form"));
        }

        [Fact]
        public void ValidateSetsTheKeyOfTheTypedCodeOrTheMessage()
        {
            Assert.Contains(Lines("validate: Success 0 ", "primary-key: 4", "message: "), Run("validate", "--type", "10-120000-510000-P2-A1"));
            Assert.Contains(Lines("primary-key: 4"), Run("validate", "--key", "3", "--type", "10-120000-510000-P2-A1"));
            // "10-9" matches no stored code, so no key is set and the message is filled instead.
            Assert.Contains(Lines("validate: Error 4 ", "primary-key: ", "message: The budget number is not valid."), Run("validate", "--type", "10-9"));
            // With no typed code the key stays 1 and validation succeeds; adding --required turns
            // the same run into an Error.
            Assert.Contains(Lines("validate: Success 0 ", "primary-key: 1"), Run("validate"));
            Assert.Contains(Lines("validate: Error 4 Budgetnumber validation", "primary-key: ", "message: The budget number is not valid."),
                Run("validate", "--required"));
        }

        [Fact]
        public void ClearEmptiesTheNumberAndItsEditBox()
        {
            Assert.Contains(Lines("clear: Success 0 ", "text: "), Run("clear", "--key", "4"));
        }

        [Fact]
        public void DisabledControlStaysDisabled()
        {
            Assert.Contains(Lines("text: 10-110000-510000-P1-A1", "enabled: False"), Run("disabled", "--key", "2"));
            Assert.Contains(Lines("enabled: False", "required: False", "disabled-can-edit: True"), Run("disabled", "--info"));
        }

        [Fact]
        public void PickFromThePopupPutsTheCodeIntoTheControl()
        {
            // "10-%" is a Like pattern in which % stands for any run, so it lists the numbers
            // starting with "10-" as rows 0 to 2; --pick 2 takes row index 2, key 4.
            string output = Run("pick", "--type", "10-%", "--pick", "2");
            Assert.Contains(Lines("row 2: 4 10-120000-510000-P2-A1", "select: Success 0 "), output);
            Assert.Contains(Lines("text: 10-120000-510000-P2-A1"), output);
            Assert.Contains(Lines("validate: Success 0 ", "primary-key: 4"), output);
        }

        [Fact]
        public void PopupLaysTheSegmentsOutAndListsTheUnexpiredMatches()
        {
            string exact = Run("popup", "--code", "10-110000-520000-P1-A2");
            Assert.Contains(Lines(
                "SearchEdit_EditBox1: text=10 left=106 top=10 width=35 maxlength=2 label= bind=BudgetNumber.Segment1.Code",
                "SearchEdit_EditBox2: text=110000 left=151 top=10 width=105 maxlength=6 label=- bind=BudgetNumber.Segment2.Code",
                "SearchEdit_EditBox3: text=520000 left=266 top=10 width=105 maxlength=6 label=- bind=BudgetNumber.Segment3.Code",
                "SearchEdit_EditBox4: text=P1 left=381 top=10 width=315 maxlength=20 label=- bind=BudgetNumber.Segment4.Code",
                "SearchEdit_EditBox5: text=A2 left=106 top=34 width=165 maxlength=10 label=- bind=BudgetNumber.Segment5.Code",
                "grid-code-width: 432px",
                "row 0: 3 10-110000-520000-P1-A2"), exact);
            // An exact code without wildcards finds a single row, so no row 1 may follow.
            Assert.DoesNotContain("row 1:", exact);

            string wildcards = Run("popup", "--code", "2?-1%");
            Assert.Contains(Lines("row 0: 5 20-110000-510000-P3-A1"), wildcards);
            Assert.DoesNotContain("row 1:", wildcards);

            // Each comma-separated part fills one segment box, and each non-empty box adds a Like
            // condition on its segment column. Here the second segment must start with 11 and the
            // third with 5, which keeps keys 2, 3 and 5 and drops key 4, whose second segment is
            // 120000.
            string typed = Run("popup", "--segments", "%,11%,5%");
            Assert.Contains(Lines("search: Success 0 ", "row 0: 2 10-110000-510000-P1-A1", "row 1: 3 10-110000-520000-P1-A2", "row 2: 5 20-110000-510000-P3-A1"), typed);
            Assert.DoesNotContain("row 3:", typed);
        }

        [Fact]
        public void PopupSelectClosesWithThePickedCodeOrTheGridState()
        {
            Assert.Contains("closed-with: 10-120000-510000-P2-A1", Run("popup", "--code", "10-%", "--return-code", "--select", "--pick", "2"));
            // Without --pick no row is selected, so the popup closes with nothing.
            Assert.Contains("closed-with: nothing", Run("popup", "--code", "10-%", "--return-code", "--select"));
            // Without --return-code the popup closes with its grid state, here with row 1
            // selected.
            Assert.Contains("closed-with: grid state, selected 10-110000-520000-P1-A2", Run("popup", "--type", "10-%", "--select", "--pick", "1"));
        }

        [Fact]
        public void BrowserSearchFindsTheNumbersWhoseSegmentsMatch()
        {
            // The empty middle part adds no condition, so keys 2 and 4 both match despite their
            // different second segments, while key 3 fails the third segment "51%".
            string output = Run("search", "--bind", "BudgetNumber", "--segments", "10,,51%");
            Assert.Contains("SearchEdit_EditBox5: text= left=610 top=10 width=165 maxlength=10 label=- bind=BudgetNumber.Segment5.Code", output);
            Assert.Contains(Lines("found: 10-110000-510000-P1-A1 key 2", "found: 10-120000-510000-P2-A1 key 4"), output);
            Assert.DoesNotContain("key 3", output);
            Assert.Contains(Lines("search: Success 0 ", "found: 10-110000-520000-P1-A2 key 3"), Run("search", "--bind", "Budget", "--segments", ",,52%"));
            Assert.Contains(Lines("search: Success 0 ", "found: 20-110000-510000-P3-A1 key 5"), Run("search", "--in", "--segments", "2%,11%"));
        }
    }
}
