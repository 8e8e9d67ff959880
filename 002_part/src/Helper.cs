/*
 * Static helpers: waits that skip paused time, child cleanup, enum and colour parsing, number
 * formatting, box overlap tests, array and list utilities, cached blocks, and packing of dates and
 * times into integers. The overlap tests use GetRelativeBounds, which gives a centre and half
 * sizes in screen or world space. DistDiff then turns two such bounds into a gap for each axis.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain;

public class Helper {

    /// <summary>
    /// Never returns 0: equal keys compare as less-than, so a sorted collection using this comparer
    /// keeps duplicates instead of treating them as one key.
    /// </summary>
    public class DuplicateKeyComparer<TKey> : IComparer<TKey> where TKey : IComparable {
        public int Compare(TKey x, TKey y) {
            int result = x.CompareTo(y);
            return result == 0 ? -1 : result;
        }
    }

    public static IEnumerator WaitForSecondsWithPause(float timer) {
        float lastTime = Time.time;
        while (Time.time - lastTime < timer) {
            yield return new WaitForEndOfFrame();
            if (Inventory.isPaused) {
                // While paused, the start time moves forward by each frame's length, so a 3 second
                // wait with 1 second of pause ends after about 4 seconds.
                lastTime += Time.deltaTime;
            }
        }
    }

    public static Ray GetCameraRay() {
        return new Ray(Camera.main.transform.position, Camera.main.transform.forward);
    }

    public static void DestroyChildren(GameObject parent, bool includeInactive = false) {
        DestroyChildren(parent.transform, includeInactive);
    }

    public static void DestroyChildren(Transform parent, bool includeInactive = false) {
        Transform[] children = parent.GetComponentsInChildren<Transform>(includeInactive);
        // GetComponentsInChildren puts the parent's own transform at index 0, so starting at 1
        // destroys every descendant but not the parent.
        for (int i = 1; i < children.Length; i++) {
            UnityEngine.Object.Destroy(children[i].gameObject);
        }
    }

    public static TYPE ParseEnum<TYPE>(string value) {
        // Matches ignoring case; Enum.Parse throws for a name that TYPE doesn't define.
        return (TYPE)Enum.Parse(typeof(TYPE), value, true);
    }
    private static Dictionary<string, Color> colors;
    public static Color ParseColor(string color) {
        Color c = Color.white;
        // The table is built once on first use. Lookups are case-sensitive, so 'Red' falls back to
        // white with a warning.
        if (colors == null) {
            colors = new Dictionary<string, Color>();
            colors["black"] = Color.black;
            colors["blue"] = Color.blue;
            colors["clear"] = Color.clear;
            colors["cyan"] = Color.cyan;
            colors["gray"] = Color.gray;
            colors["green"] = Color.green;
            colors["grey"] = Color.grey;
            colors["magenta"] = Color.magenta;
            colors["red"] = Color.red;
            colors["white"] = Color.white;
            colors["yellow"] = Color.yellow;
        }
        if (!colors.TryGetValue(color, out c)) {
            Debug.LogWarning("HELPER: Invalid Color " + color + "; defaulting to white");
            c = Color.white;
        }
        return c;
    }

    public static double Truncate(double num, int places) {
        double modifier = Math.Ceiling(Math.Pow(10, places));
        // Cuts toward zero rather than rounding: Truncate(3.14159, 2) computes 314.159, truncates
        // it to 314 and returns 3.14.
        return Math.Truncate(num * modifier) / modifier;
    }

    public static string FormatDouble(double num, int places) {
        string format = string.Empty;
        if (num >= 1f) {
            format += "#";
        }
        format += ".";

        for (int i = 0; i < places; i++) {
            format += "#";
        }
        // Optional digits drop a zero integer part and trailing zeros: with two places, 0.5 prints
        // '.5', 3.14159 prints '3.14' and 2.0 prints '2'.
        return string.Format("{0:" + format + "}", num);
    }

    private static char[] trim = new char[] { '\r', '\n', '\t', ' ' };
    public static string TrimText(string text) {
        if (string.IsNullOrEmpty(text)) {
            return string.Empty;
        }
        text = text.TrimStart(trim);
        text = text.TrimEnd(trim);
        // Besides trimming both ends, removes every tab inside the text; null or empty input gives
        // an empty string.
        return new string(text.ToCharArray().Where(c => c != '\t').ToArray());
    }

    public static bool IsColliding(BoxCollider boxA, BoxCollider boxB) {
        Vector3 diff = DistDiff(boxA, boxB);
        return diff.x <= 0 && diff.y <= 0 && diff.z <= 0;
    }

    public static bool IsColliding2D(BoxCollider boxA, BoxCollider boxB) {
        Vector3 diff = DistDiff(boxA, boxB);
        return diff.x <= 0 && diff.y <= 0;
    }

    public static float Distance(BoxCollider boxA, BoxCollider boxB) {
        Vector3 diff = DistDiff(boxA, boxB);
        // Adds only the positive gaps, so axes where the boxes overlap contribute nothing.
        return
            Mathf.Max(0, diff.x) +
            Mathf.Max(0, diff.y) +
            Mathf.Max(0, diff.z);
    }

    public static float Distance2D(BoxCollider boxA, BoxCollider boxB) {
        Vector3 diff = DistDiff(boxA, boxB);
        return
            Mathf.Max(0, diff.x) +
            Mathf.Max(0, diff.y);
    }

    public static Bounds GetRelativeBounds(BoxCollider box) {
        Bounds bounds = new Bounds();
        // MultiplyVector applies rotation and scale to the collider's local centre without
        // translation; the position supplies the translation.
        Vector3 center = box.transform.position + box.transform.localToWorldMatrix.MultiplyVector(box.center);
        // These Bounds carry half sizes: the collider size is halved and then scaled by
        // lossyScale, and rotation is ignored.
        Vector3 size = box.size * 0.5f;
        size.Scale(box.transform.lossyScale);

        if (UICamera.currentCamera != null) {
            // Projects two opposite corners to screen space. The centre is their midpoint and the
            // half size is the corner's distance from it.
            Vector3 min = UICamera.currentCamera.WorldToScreenPoint(center - size);
            Vector3 max = UICamera.currentCamera.WorldToScreenPoint(center + size);
            bounds.center = (min + max) * 0.5f;
            bounds.size = Vector3Abs(max - bounds.center);
        }
        else {
            bounds.center = center;
            bounds.size = size;
        }
        return bounds;
    }

    public static Bounds GetRelativeBounds(UIPanel panel) {
        Bounds bounds = new Bounds();
        Vector4 clipBounds = panel.clipRange;
        // clipRange gives the clip centre offset in x and y and its width and height in z and w.
        Vector3 center = panel.transform.position + panel.transform.localToWorldMatrix.MultiplyVector(new Vector3(clipBounds.x, clipBounds.y, 0));
        Vector3 size =  new Vector3(clipBounds.z, clipBounds.w, 0) * 0.5f;
        size.Scale(panel.transform.lossyScale);

        if (UICamera.currentCamera != null) {
            Vector3 min = UICamera.currentCamera.WorldToScreenPoint(center - size);
            Vector3 max = UICamera.currentCamera.WorldToScreenPoint(center + size);
            bounds.center = (min + max) * 0.5f;
            bounds.size = Vector3Abs(max - bounds.center);
        }
        else {
            bounds.center = center;
            bounds.size = size;
        }
        return bounds;
    }

    public static Vector3 DistDiff(BoxCollider boxA, BoxCollider boxB) {
        Bounds boundsA = GetRelativeBounds(boxA);
        Bounds boundsB = GetRelativeBounds(boxB);
        // Subtracts both half sizes from the distance between centres on each axis. Centres 10
        // apart in x with half sizes 3 and 4 give a gap of 3, which is not a collision.
        return Vector3Abs(boundsB.center - boundsA.center) - (boundsA.size + boundsB.size);
    }

    public static Vector3 DistDiff(UIPanel panel, BoxCollider box) {
        Bounds boundsA = GetRelativeBounds(panel);
        Bounds boundsB = GetRelativeBounds(box);
        return Vector3Abs(boundsB.center - boundsA.center) - (boundsA.size + boundsB.size);
    }

    public static Vector3 Vector3Abs(Vector3 v) {
        return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
    }

    public static TYPE[] AppendArray<TYPE>(TYPE[] start, TYPE[] array) {
        TYPE[] modified = new TYPE[start.Length + array.Length];
        int index = 0;
        for (int i = 0; i < start.Length; i++) {
            modified[index++] = start[i];
        }
        for (int i = 0; i < array.Length; i++) {
            modified[index++] = array[i];
        }
        return modified;
    }

    public static string FormatValue(float value, int places = 0, bool appendAddition = true) {
        // Values strictly between -1 and 1 get one decimal so they don't round away: 0.5 gives
        // '+0.5' and 0 gives '0.0'.
        if (value < 1 && value > -1 && places == 0) {
            places = 1;
        }
        if (value > 0 && appendAddition) {
            return "+" + (places > 0 ? value.ToString("F" + places) : value.ToString());
        }
        else {
            // Values that are not positive and have no places are rounded to whole numbers, so
            // -2.6 gives '-3'.
            return (places > 0 ? value.ToString("F" + places) : Mathf.RoundToInt(value).ToString());
        }
    }

    public static string FormatPercent(float value, int places = 0, bool appendAddition = true) {
        // Scales the fraction to a percentage first, so 0.25 gives '+25%'.
        value = value * 100;
        if (value > 0 && appendAddition) {
            return "+" +
                (places > 0 ? value.ToString("F" + places) : value.ToString()) +
                "%";
        }
        else {
            return
                (places > 0 ? value.ToString("F" + places) : Mathf.RoundToInt(value).ToString()) +
                "%";
        }
    }

    public static string ReplaceAfter(string text, string replace) {
        int index = text.IndexOf(replace);
        // Keeps the text before the first match, so ('abc#def', '#') gives 'abc'. A match at
        // position 0, like no match, returns the text unchanged.
        if (index > 0) {
            return text.Substring(0, index);
        }
        return text;
    }

    public static Block NoneBlock = GetBlock(BlockTypes.None);

    public static Block GetBlock(BlockType type) {
        // Falls back to a None block when the Block constructor throws for this type.
        try {
            return new Block(type);
        }
        catch (Exception) {
            return new Block(BlockTypes.None);
        }
    }

    public static Block AcidBlock = GetBlock(BlockTypes.Acid);

    public static bool Approximately(float a, float b, float epsilon) {
        if (a > b) {
            return a - b < epsilon;
        }
        return b - a < epsilon;
    }

    public static Vector3i Convert(Vector3 v) {
        // Floors each coordinate instead of truncating, so -0.5 maps to -1.
        return new Vector3i(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y), Mathf.FloorToInt(v.z));
    }

    public static bool ArrayNull<TYPE>(TYPE[] arr) {
        return arr == null || arr.Length <= 0;
    }

    public static void Shuffle<TYPE>(List<TYPE> list, int count = 0) {
        if (count <= 0) {
            count = list.Count;
        }
        for (int i = 0; i < count; i++) {
            Swap(list, i, UnityEngine.Random.Range(i, list.Count));
        }
    }

    private static void Swap<TYPE>(IList<TYPE> list, int x, int y) {
        TYPE value = list[x];
        list[x] = list[y];
        list[y] = value;
    }

    private static int _monthMask = bitmaskHelper.GenerateBitMask(0, 4);
    public static int monthMask {
        get { return _monthMask; }
    }

    private static int _dayMask = bitmaskHelper.GenerateBitMask(4, 5); 
    public static int dayMask {
        get { return _dayMask; }
    }

    private static int _yearMask = bitmaskHelper.GenerateBitMask(9, 12); 
    public static int yearMask {
        get { return _yearMask; }
    }

    /// <summary>
    /// Month goes in the low four bits, day is shifted by 4 and year by 9. Month 3 and day 15 give
    /// 3 + 15 * 16 = 243 below the year bits, and the year adds year * 512.
    /// </summary>
    public static int SerializeDate(DateTime date) {
        int month = date.Month;
        int day = date.Day << 4;
        int year = date.Year << 9;
        return month + day + year;
    }

    public static DateTime DeserializeDate(int date) {
        // Reads back what SerializeDate packed, using the same masks and shifts; the result
        // carries no time of day.
        int month = date & monthMask;
        int day = (date & dayMask) >> 4;
        int year = (date & yearMask) >> 9;
        return new DateTime(year, month, day);
    }

    private static int _hourMask = bitmaskHelper.GenerateBitMask(0, 5);
    public static int hourMask {
        get { return _hourMask; }
    }

    private static int _minuteMask = bitmaskHelper.GenerateBitMask(5, 6); 
    public static int minuteMask {
        get { return _minuteMask; }
    }

    private static int _secondMask = bitmaskHelper.GenerateBitMask(11, 6);
    public static int secondMask {
        get { return _secondMask; }
    }

    /// <summary>
    /// Hour goes in the low five bits, minute is shifted by 5 and second by 11, so 13:45:30 packs
    /// to 13 + 45 * 32 + 30 * 2048 = 62893.
    /// </summary>
    public static int SerializeTime(DateTime time) {
        int hours = time.Hour;
        int minutes = time.Minute << 5;
        int seconds = time.Second << 11;
        return hours + minutes + seconds;
    }

    public static DateTime DeserializeDateTime(int date, int time) {
        return new DateTime((date & yearMask) >> 9, date & monthMask, (date & dayMask) >> 4, time & hourMask, (time & minuteMask) >> 5, (time & secondMask) >> 11);
    }
}
