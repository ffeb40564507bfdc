// Stand-in for Unity's engine, written for this project: immediate-mode GUI. Controls are recorded
// as they are drawn (the host prints them as the screen); clicks, held mouse and typing come from
// the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public int fontSize;
        public Font font;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal.textColor = other.normal.textColor;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            fontSize = other.fontSize;
            font = other.font;
        }

        // Plain metrics: each character 0.6 of the font size wide, lines 1.25 of it high.
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize > 0 ? fontSize : 12;
            return new Vector2((float)System.Math.Ceiling(content.text.Length * size * 0.6f), (float)System.Math.Ceiling(size * 1.25f));
        }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    public static class GUI
    {
        public static GUISkin skin { get; internal set; }
        public static Matrix4x4 matrix { get; set; }
        internal static List<Host.Drawn> drawn = new List<Host.Drawn>(), lastFrame = new List<Host.Drawn>();
        internal static Vector2? click, held;
        internal static int focus = -1;
        static bool clickUsed;
        static int fieldIndex;

        internal static void Reset()
        {
            skin = new GUISkin();
            drawn.Clear();
            lastFrame = new List<Host.Drawn>();
            click = held = null;
            focus = -1;
        }

        internal static void BeginFrame()
        {
            drawn = new List<Host.Drawn>();
            matrix = Matrix4x4.identity;
            clickUsed = false;
            fieldIndex = 0;
            if (click != null)
                focus = -1;
        }

        internal static void EndFrame()
        {
            lastFrame = drawn;
            click = null;
        }

        internal static void Record(string kind, Rect rect, string text)
        {
            // Only the rotation part of GUI.matrix is kept, as an angle, and the rect is recorded
            // untransformed, unlike Unity, which applies the whole matrix to where controls
            // appear.
            float angle = Mathf.Rad2Deg * (float)System.Math.Atan2(matrix[1, 0], matrix[0, 0]);
            drawn.Add(new Host.Drawn { kind = kind, rect = rect, text = text, angle = angle });
        }

        static string Name(Texture image) { return image == null ? "(none)" : image.ToString(); }

        static bool Clicked(Rect rect)
        {
            if (click == null || clickUsed || !rect.Contains(click.Value))
                return false;
            clickUsed = true;
            return true;
        }

        /// <summary>
        /// The style argument is ignored here and the label is only recorded, unlike Unity, which
        /// draws the text with that style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("button", position, text);
            return Clicked(position);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Record("button", position, Name(image));
            return Clicked(position);
        }

        public static bool RepeatButton(Rect position, Texture image, GUIStyle style)
        {
            Record("repeat", position, Name(image));
            return Clicked(position) || (held != null && position.Contains(held.Value));
        }

        public static void DrawTexture(Rect position, Texture image) { Record("texture", position, Name(image)); }

        /// <summary>
        /// The scale mode and alpha blending are ignored in this stub, unlike Unity, which honours
        /// both when drawing.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }

        public static string TextField(Rect position, string text)
        {
            int index = fieldIndex++;
            if (Clicked(position))
                focus = index;
            if (focus == index)
                foreach (char c in Input.inputString)
                    text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
            Record("field", position, text);
            return text;
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            float c = (float)System.Math.Cos(angle * Mathf.Deg2Rad), s = (float)System.Math.Sin(angle * Mathf.Deg2Rad);
            Matrix4x4 move = new Matrix4x4(new float[] { 1, 0, 0, pivotPoint.x, 0, 1, 0, pivotPoint.y, 0, 0, 1, 0, 0, 0, 0, 1 });
            Matrix4x4 turn = new Matrix4x4(new float[] { c, -s, 0, 0, s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
            Matrix4x4 back = new Matrix4x4(new float[] { 1, 0, 0, -pivotPoint.x, 0, 1, 0, -pivotPoint.y, 0, 0, 1, 0, 0, 0, 0, 1 });
            GUI.matrix = move * turn * back * GUI.matrix;
        }
    }

    public static class GUILayout
    {
        static Rect area;
        static List<string> row;

        /// <summary>
        /// The style is ignored and no layout happens: each row is recorded with the whole area
        /// rect, unlike Unity's GUILayout, which gives every control its own laid-out rect.
        /// </summary>
        public static void BeginArea(Rect screenRect, GUIStyle style) { area = screenRect; }
        public static void EndArea() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        /// <summary>
        /// It does nothing here, unlike Unity, which gives the leftover space in the group to it.
        /// </summary>
        public static void FlexibleSpace() { }
        public static void BeginHorizontal() { row = new List<string>(); }

        public static void EndHorizontal()
        {
            GUI.Record("row", area, string.Join(" | ", row));
            row = null;
        }

        public static void Label(string text, GUIStyle style)
        {
            if (row != null)
                row.Add(text);
            else
                GUI.Record("row", area, text);
        }
    }
}
