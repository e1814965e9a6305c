/*
 * Static extension helpers for the UI. They run lambdas on a control's thread, drain concurrent
 * collections, and render control and high-range characters as bracketed hex. They bulk-edit
 * dictionaries, and they key MainForm.Signal collections by each signal's name field. They also
 * check visibility and expansion up and down RadTreeNodeFixed hierarchies, and keep an exclusion
 * flag either in a signal node's SignalInfo or in the node's Tag. Registry values are read with a
 * default and cast to the caller's type.
 */
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace QuasaTo
{
    static class Extensions
    {
        #region Control Extensions
        /// <summary>
        /// Invoke blocks until the action has run on the thread that owns the control's handle; the
        /// cast selects Control.Invoke(Delegate).
        /// </summary>
        public static void Invoke(this Control control, Action action)
        {
            control.Invoke((Delegate)action);
        }
        /// <summary>
        /// Unlike Invoke, this queues the action on the control's thread and returns without
        /// waiting for it to run.
        /// </summary>
        public static void BeginInvoke(this Control control, Action action)
        {
            control.BeginInvoke((Delegate)action);
        }
        #endregion Control Extensions

        #region Collections Extensions
        /// <summary>
        /// Dequeues until TryDequeue reports empty, so items added by other threads while the loop
        /// runs may also be removed.
        /// </summary>
        public static void Clear<T>(this ConcurrentQueue<T> queue)
        {
            while (queue.TryDequeue(out _)) { }
        }
        /// <summary>
        /// TryTake with no timeout returns false at once when the collection is empty, so clearing
        /// does not block.
        /// </summary>
        public static void Clear<T>(this BlockingCollection<T> coll)
        {
            while (coll.TryTake(out _)) { }
        }
        #endregion Collections Extensions

        #region Print Escape Extensions
        /// <summary>
        /// Matches 0x01-0x09, 0x0B, 0x0C, 0x0E-0x1F and 0x80-0xFF, which leaves line feed, carriage
        /// return, NUL, 0x7F and everything above 0xFF untouched. The pattern has no anchors, so
        /// Multiline changes nothing.
        /// </summary>
        private static readonly Regex regexTranslate = new Regex(@"[\x01-\x09\x0B\x0C\x0E-\x1F\x80-\xFF]", RegexOptions.Multiline | RegexOptions.Compiled);
        /// <summary>
        /// Null, empty or whitespace-only input comes back as is. Otherwise each matched character
        /// becomes two uppercase hex digits in brackets: "A\x01" gives "A[01]" and "é" (0xE9) gives
        /// "[E9]".
        /// </summary>
        public static string PrintEscape(this string s) => string.IsNullOrWhiteSpace(s) ? s
             : regexTranslate.Replace(s, m => $"[{(uint)m.Value[0]:X2}]");
        #endregion Print Escape Extensions

        #region Dictionary Extensions
        /// <summary>
        /// Keys that are not present are skipped, because IDictionary.Remove returns false for
        /// them.
        /// </summary>
        public static void RemoveRange<K, V>(this IDictionary<K, V> dict, IEnumerable<K> keys)
        {
            foreach (K key in keys)
                dict.Remove(key);
        }
        /// <summary>
        /// A duplicate key throws ArgumentException; pairs added before it stay in the dictionary.
        /// </summary>
        public static void AddRange<K, V>(this IDictionary<K, V> dict, IEnumerable<KeyValuePair<K, V>> kvps)
        {
            foreach (KeyValuePair<K, V> kvp in kvps)
                dict.Add(kvp);
        }
        /// <summary>
        /// Each key gets default(V), such as null or 0; a duplicate key throws.
        /// </summary>
        public static void AddKeysRange<K, V>(this IDictionary<K, V> dict, IEnumerable<K> keys)
        {
            foreach (K key in keys)
                dict.Add(key, default(V));
        }
        #endregion Dictionary Extensions
        #region Signal Collections Extensions
        /// <summary>
        /// The signal's name is the key, so two signals with the same name cannot both be added.
        /// </summary>
        public static void Add(this IDictionary<string, MainForm.Signal> dict, MainForm.Signal signal)
        {
            dict.Add(signal.name, signal);
        }
        public static void AddRange(this IDictionary<string, MainForm.Signal> dict, IEnumerable<MainForm.Signal> signals)
        {
            foreach (MainForm.Signal signal in signals)
                dict.Add(signal.name, signal);
        }
        public static void Remove(this IDictionary<string, MainForm.Signal> dict, MainForm.Signal signal)
        {
            dict.Remove(signal.name);
        }
        public static int IndexOf(this SortedList<string, MainForm.Signal> slist, MainForm.Signal signal) => slist.IndexOfKey(signal.name);
        public static bool TryGetValue(this IDictionary<string, MainForm.Signal> dict, MainForm.Signal inSignal, out MainForm.Signal outSignal) =>
            dict.TryGetValue(inSignal.name, out outSignal);
        public static void RemoveRange(this IDictionary<string, MainForm.Signal> dict, IEnumerable<MainForm.Signal> signals)
        {
            foreach (MainForm.Signal signal in signals)
                dict.Remove(signal.name);
        }
        /// <summary>
        /// Removes by each pair's Value.name, so the pair's own Key is ignored.
        /// </summary>
        public static void RemoveRange(this IDictionary<string, MainForm.Signal> dict,
            IEnumerable<KeyValuePair<string, MainForm.Signal>> kvps)
        {
            foreach (KeyValuePair<string, MainForm.Signal> kvp in kvps)
                dict.Remove(kvp.Value.name);
        }
        /// <summary>
        /// Two pairs are equal when their keys match, whatever signals they hold; Difference and
        /// Union use this comparer.
        /// </summary>
        private class SignalKVPEqualityComparerClass : IEqualityComparer<KeyValuePair<string, MainForm.Signal>>
        {
            public bool Equals(KeyValuePair<string, MainForm.Signal> a, KeyValuePair<string, MainForm.Signal> b) => a.Key == b.Key;
            public int GetHashCode(KeyValuePair<string, MainForm.Signal> kvp) => kvp.Key.GetHashCode();
        }
        private static readonly SignalKVPEqualityComparerClass SignalKVPEqualityComparer = new SignalKVPEqualityComparerClass();
        /// <summary>
        /// Keeps the entries of slist whose keys are absent from dlist; for example, {a,b,c} minus
        /// {b} gives {a,c}.
        /// </summary>
        public static SortedList<string, MainForm.Signal> Difference(this SortedList<string, MainForm.Signal> slist, SortedList<string, MainForm.Signal> dlist) =>
            new SortedList<string, MainForm.Signal>(slist.Except(dlist, SignalKVPEqualityComparer)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value));
        /// <summary>
        /// Enumerable.Union yields the first pair seen for each key, so slist's signal wins. For
        /// example, {a:S1} with {a:S2,b:S3} gives {a:S1,b:S3}.
        /// </summary>
        public static SortedList<string, MainForm.Signal> Union(this SortedList<string, MainForm.Signal> slist, SortedList<string, MainForm.Signal> dlist) =>
            new SortedList<string, MainForm.Signal>(slist.Union(dlist, SignalKVPEqualityComparer)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value));

        #endregion Signal Collections Extensions

        #region RadTreeNode Extensions
        /// <summary>
        /// Checks the node itself and then each ancestor; any hidden level makes the whole result
        /// false.
        /// </summary>
        public static bool IsVisible(this RadTreeNodeFixed node)
        {
            do
            {
                if (!node.Visible)
                    return false;
                node = node.Parent;
            } while (node != null);
            return true;
        }
        /// <summary>
        /// Climbs while the parent is expanded and is a RadTreeNodeFixed, and returns true only on
        /// reaching the root. The node's own Expanded state is not checked.
        /// </summary>
        public static bool IsExpanded(this RadTreeNodeFixed node)
        {
            while (node.Parent is RadTreeNodeFixed parent && parent.Expanded)
                node = parent;
            return node.Parent == null;
        }
        /// <summary>
        /// True only when one of the view's currently realized TreeNodeElements is bound to this
        /// node. Nodes scrolled out of view or collapsed have no such element.
        /// </summary>
        public static bool IsGUIVisible(this RadTreeNodeFixed node) => 
            node.TreeViewElement.ViewElement.Children.Cast<TreeNodeElement>().Any(c => c.Data == node);
        /// <summary>
        /// Uses an explicit stack of child collections, so deep trees are walked without recursion.
        /// </summary>
        public static void SetNodeAndChildrenVisiblity(this RadTreeNodeFixed node, bool isVisible)
        {
            Stack<RadTreeNodeCollection> stack = new Stack<RadTreeNodeCollection>();
            node.Visible = isVisible;
            if (node.Nodes.Count == 0)
                return;
            stack.Push(node.Nodes);
            while (stack.Count != 0)
            {
                foreach (RadTreeNodeFixed child in stack.Pop())
                {
                    child.Visible = isVisible;
                    if (child.Nodes.Count != 0)
                        stack.Push(child.Nodes);
                }
            }
        }
        #endregion RadTreeNode Extensions
        #region IsExcluded Extension
        /// <summary>
        /// Signal nodes keep the flag in SignalInfo. Any other node must carry an
        /// Add_Status_Signals_RadTree.Info in its Tag, or the cast throws.
        /// </summary>
        public static bool IsExcluded(this RadTreeNodeFixed node)
        {
            if (node is RadTreeSignalNode signalNode)
                return signalNode.SignalInfo.bExcluded;
            return ((Add_Status_Signals_RadTree.Info)node.Tag).bExcluded;
        }
        public static void SetExcluded(this RadTreeNodeFixed node, bool isExcluded)
        {
            if (node is RadTreeSignalNode signalNode)
                signalNode.SignalInfo.bExcluded = isExcluded;
            else
                ((Add_Status_Signals_RadTree.Info)node.Tag).bExcluded = isExcluded;
        }
        #endregion IsExcluded Extension

        #region RegistryKey Extension
        /// <summary>
        /// The unboxing cast throws InvalidCastException when the stored kind differs from T, for
        /// example a string value read as int. defaultValue is returned when the name is missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static T GetTypedValue<T>(this RegistryKey key, string name, T defaultValue = default(T), RegistryValueOptions options = RegistryValueOptions.None)
        {
            return (T)key.GetValue(name, defaultValue, options);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T GetValue<T>(this RegistryKey key, string name, T defaultValue = default(T), RegistryValueOptions options = RegistryValueOptions.None)
        {
            return key.GetTypedValue<T>(name, defaultValue, options);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetStringValue(this RegistryKey key, string name, string defaultValue = null, RegistryValueOptions options = RegistryValueOptions.None) =>
            key.GetTypedValue(name, defaultValue, options);
        /// <summary>
        /// DWORD registry values come back boxed as int, which this cast expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetIntValue(this RegistryKey key, string name, int defaultValue = 0, RegistryValueOptions options = RegistryValueOptions.None) =>
            key.GetTypedValue(name, defaultValue, options);
        #endregion RegistryKey Extension
    }
}
