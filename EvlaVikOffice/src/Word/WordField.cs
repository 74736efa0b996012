/*
 * Wraps one Word form field for COM callers, exposing its name, text, default text and maximum
 * length. It also uses GDI+ to measure the on-screen width of the field's value and of its longest
 * allowed entry. Values that only text fields have fall back for other field types: MaxLength to
 * -1, DefaultText to an empty string and Text to null.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;
using Syncfusion.DocIO.DLS;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordField
    {
        private readonly WFormField field;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="field"></param>
        public WordField(WFormField field)
        {
            this.field = field;
        }

        /// <summary>
        /// 
        /// </summary>
        public object this[object key] => key.GetType() == typeof(string) ? this : null;

        /// <summary>
        /// 
        /// </summary>
        public float TextWidth
        {
            get
            {
                // An empty value, or a field with no font, measures as 0.
                if (String.IsNullOrEmpty(field.FieldValue) || field.CharacterFormat.Font == null)
                {
                    return 0;
                }
                return MeasureString(field.FieldValue, field.CharacterFormat.Font).Width;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public float MaxWidth
        {
            get
            {
                // MaxLength is -1 for every non-text field, so those fields give 0 here.
                if (MaxLength == -1 || field.CharacterFormat.Font == null)
                {
                    return 0;
                }
                if (field is WTextFormField f)
                {
                    // A maximum of 0 measures the current text. Otherwise a run of that many
                    // underscores is measured; for example, MaxLength 5 measures "_____".
                    return MeasureString(MaxLength == 0 ? f.Text : new string('_', MaxLength), f.CharacterFormat.Font).Width;
                }
                return 0;

            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Text
        {
            get
            {
                // A blank Text falls back to FieldValue, so a field showing only whitespace
                // reports its stored value.
                if (field is WTextFormField f && string.IsNullOrWhiteSpace(f.Text))
                {
                    return f.FieldValue;
                }
                // Non-text fields give null.
                return (field as WTextFormField)?.Text;
            }
            set { (field as WTextRange).Text = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string DefaultText => (field as WTextFormField)?.DefaultText ?? "";

        /// <summary>
        /// 
        /// </summary>
        public int MaxLength
        {
            get { return (field as WTextFormField)?.MaximumLength ?? -1; }
            // Ignored for non-text fields.
            set { if (field is WTextFormField f) { f.MaximumLength = value; } }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Name
        {
            get
            {
                return field.Name;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        [ComVisible(false)]
        public static SizeF MeasureString(string s, Font font)
        {
            SizeF result;
            // Uses a graphics object for the desktop (window handle zero), disposed right after
            // measuring; the size is in that screen graphics object's units.
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
                result = graphics.MeasureString(s, font);

            return result;
        }
    }
}
