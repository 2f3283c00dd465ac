/*
 * Writes a label, left-aligned in twenty characters, and time elapsed since start as mm:ss.ff to
 * debug output.
 */
using System;
using System.Diagnostics;

namespace Common.Controls
{
    public static class Helpers
    {
        public static void Elapsed(string label, DateTime start)
        {
            var timespan = DateTime.Now - start;
            Debug.WriteLine($"{label,-20}{timespan:mm\\:ss\\.ff}");
        }
    }
}
