/*
 * Tests FilterCommon, which stores one predicate per field name in a shared criteria dictionary,
 * and FilterItem, a checked entry that tracks change against a baseline. Each FilterCommon test
 * builds a filter over a Row property, fills its excluded-value set, calls AddFilter and runs the
 * stored predicate on sample rows, where true keeps a row and false drops it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Common.Controls;
using Xunit;

namespace Common.Controls.Tests
{
    public class FilterTests
    {
        /// <summary>
        /// Has a string and a DateTime property so that plain equality and by-day date matching can
        /// both be tried.
        /// </summary>
        private class Row
        {
            public string Name { get; set; }
            public DateTime Date { get; set; }
        }

        /// <summary>
        /// Takes the field name, type and PropertyInfo all from Row's property of that name; for a
        /// name Row lacks, GetProperty returns null and reading PropertyType throws.
        /// </summary>
        private static FilterCommon NewFilter(string field)
        {
            return new FilterCommon
            {
                FieldName = field,
                FieldType = typeof(Row).GetProperty(field).PropertyType,
                FieldProperty = typeof(Row).GetProperty(field),
            };
        }

        [Fact]
        public void AddFilter_DropsItemsWhoseValueIsExcluded()
        {
            // Excluding "b" should drop only rows whose Name is "b", and should mark the filter as
            // filtered.
            var filter = NewFilter("Name");
            filter.PreviouslyFilteredItems.Add("b");
            var criteria = new Dictionary<string, Predicate<object>>();

            filter.AddFilter(criteria);

            Assert.True(filter.IsFiltered);
            Assert.True(criteria["Name"](new Row { Name = "a" }));
            Assert.False(criteria["Name"](new Row { Name = "b" }));
        }

        [Fact]
        public void AddFilter_ComparesDatesByDay()
        {
            var filter = NewFilter("Date");
            // Excluding 1 May should drop a row at 17:30 that day, since only the day counts, but
            // keep a row one second after midnight on 2 May.
            filter.PreviouslyFilteredItems.Add(new DateTime(2020, 5, 1));
            var criteria = new Dictionary<string, Predicate<object>>();

            filter.AddFilter(criteria);

            Assert.False(criteria["Date"](new Row { Date = new DateTime(2020, 5, 1, 17, 30, 0) }));
            Assert.True(criteria["Date"](new Row { Date = new DateTime(2020, 5, 2, 0, 0, 1) }));
        }

        [Fact]
        public void AddFilter_ReadsTheSetWhenRunAndAddsOnlyOnce()
        {
            // The predicate is taken before "a" is excluded, yet it still drops "a", so it must
            // read the set when run; the second AddFilter must leave one entry holding the same
            // delegate.
            var filter = NewFilter("Name");
            var criteria = new Dictionary<string, Predicate<object>>();
            filter.AddFilter(criteria);
            var predicate = criteria["Name"];

            filter.PreviouslyFilteredItems.Add("a");
            filter.AddFilter(criteria);

            Assert.False(predicate(new Row { Name = "a" }));
            Assert.Single(criteria);
            Assert.Same(predicate, criteria["Name"]);
        }

        [Fact]
        public void FilterItem_TracksChangesAgainstItsBaseline()
        {
            // Initialize = true sets both the checked state and the baseline that IsChanged
            // compares against.
            var item = new FilterItem { Initialize = true };
            var raised = new List<string>();
            item.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            Assert.True(item.IsChecked);
            Assert.False(item.IsChanged);

            item.IsChecked = false;
            Assert.True(item.IsChanged);
            // Only IsChecked is raised, not IsChanged. Setting the value back to true clears
            // IsChanged.
            Assert.Equal(new[] { "IsChecked" }, raised);

            item.IsChecked = true;
            Assert.False(item.IsChanged);
        }
    }
}
