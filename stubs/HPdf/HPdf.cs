// Stand-in for the C# binding of libharu (no registry serves it): the members that PdfLogger
// calls, written from its call sites and libharu's hpdf.h. libharu does the real work.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace HPdf
{
    /// <summary>
    /// Each of these enums holds only the one member in use; libharu's own enums have many more,
    /// and the numbers kept here are libharu's.
    /// </summary>
    public enum HPdfPageSizes { HPDF_PAGE_SIZE_LETTER = 0 }

    public enum HPdfPageDirection { HPDF_PAGE_PORTRAIT = 0 }

    public enum HPdfBlendMode { HPDF_BM_DARKEN = 4 }

    [StructLayout(LayoutKind.Sequential)]
    public struct HPdfRGBColor
    {
        public float r;
        public float g;
        public float b;
    }

    /// <summary>
    /// Imports only the libharu functions that the wrappers below call, from a Linux build of the
    /// library named by file; libharu exports many more.
    /// </summary>
    internal static class Native
    {
        private const string Lib = "libhpdf-2.3.0.so";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ErrorHandler(UIntPtr errorNo, UIntPtr detailNo, IntPtr userData);

        [DllImport(Lib)] public static extern IntPtr HPDF_New(ErrorHandler handler, IntPtr userData);
        [DllImport(Lib)] public static extern void HPDF_Free(IntPtr pdf);
        [DllImport(Lib)] public static extern UIntPtr HPDF_SetCompressionMode(IntPtr pdf, uint mode);
        [DllImport(Lib)] public static extern IntPtr HPDF_GetFont(IntPtr pdf, string fontName, string encodingName);
        [DllImport(Lib)] public static extern IntPtr HPDF_AddPage(IntPtr pdf);
        [DllImport(Lib)] public static extern IntPtr HPDF_LoadPngImageFromFile(IntPtr pdf, string filename);
        [DllImport(Lib)] public static extern IntPtr HPDF_CreateExtGState(IntPtr pdf);
        [DllImport(Lib)] public static extern UIntPtr HPDF_SaveToFile(IntPtr pdf, string filename);

        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_SetSize(IntPtr page, HPdfPageSizes size, HPdfPageDirection direction);
        [DllImport(Lib)] public static extern float HPDF_Page_GetWidth(IntPtr page);
        [DllImport(Lib)] public static extern float HPDF_Page_GetHeight(IntPtr page);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_SetRGBFill(IntPtr page, float r, float g, float b);
        [DllImport(Lib)] public static extern HPdfRGBColor HPDF_Page_GetRGBFill(IntPtr page);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_SetFontAndSize(IntPtr page, IntPtr font, float size);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_BeginText(IntPtr page);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_EndText(IntPtr page);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_TextOut(IntPtr page, float x, float y, byte[] text);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_ShowText(IntPtr page, byte[] text);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_MoveTextPos(IntPtr page, float x, float y);
        [DllImport(Lib)] public static extern uint HPDF_Page_MeasureText(IntPtr page, byte[] text, float width, bool wordwrap, ref float realWidth);
        [DllImport(Lib)] public static extern float HPDF_Page_TextWidth(IntPtr page, byte[] text);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_SetLineWidth(IntPtr page, float lineWidth);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_Rectangle(IntPtr page, float x, float y, float width, float height);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_Fill(IntPtr page);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_GSave(IntPtr page);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_GRestore(IntPtr page);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_SetExtGState(IntPtr page, IntPtr extGState);
        [DllImport(Lib)] public static extern UIntPtr HPDF_Page_DrawImage(IntPtr page, IntPtr image, float x, float y, float width, float height);

        [DllImport(Lib)] public static extern uint HPDF_Image_GetWidth(IntPtr image);
        [DllImport(Lib)] public static extern uint HPDF_Image_GetHeight(IntPtr image);

        [DllImport(Lib)] public static extern UIntPtr HPDF_ExtGState_SetBlendMode(IntPtr extGState, HPdfBlendMode mode);
        [DllImport(Lib)] public static extern UIntPtr HPDF_ExtGState_SetAlphaStroke(IntPtr extGState, float value);
        [DllImport(Lib)] public static extern UIntPtr HPDF_ExtGState_SetAlphaFill(IntPtr extGState, float value);
    }

    public class HPdfException : Exception
    {
        public HPdfException(uint errorNo, uint detailNo)
            : base($"libharu error 0x{errorNo:X4} (detail {detailNo})") { }
    }

    /// <summary>
    /// A PDF document. libharu reports errors through a callback: the callback only records the
    /// error, and the call that caused it throws once it has returned.
    /// </summary>
    public class HPdfDoc
    {
        public const uint HPDF_COMP_ALL = 0x0F;

        // Text goes to libharu in the fonts' one-byte encoding, one byte per character.
        private static readonly Encoding TextEncoding = Encoding.GetEncoding("ISO-8859-1");

        private readonly Native.ErrorHandler errorHandler;
        private IntPtr handle;
        private uint errorNo;
        private uint detailNo;

        public HPdfDoc()
        {
            errorHandler = (error, detail, userData) =>
            {
                errorNo = (uint)error;
                detailNo = (uint)detail;
            };
            handle = Native.HPDF_New(errorHandler, IntPtr.Zero);
        }

        internal static byte[] Text(string text) => TextEncoding.GetBytes((text ?? "") + "\0");

        internal T Check<T>(T result)
        {
            if (errorNo != 0)
            {
                var e = new HPdfException(errorNo, detailNo);
                errorNo = 0;
                throw e;
            }
            return result;
        }

        public void SetCompressionMode(uint mode) => Check(Native.HPDF_SetCompressionMode(handle, mode));

        public HPdfFont GetFont(string fontName, string encodingName) =>
            new HPdfFont(this, Check(Native.HPDF_GetFont(handle, fontName, encodingName)));

        public HPdfPage AddPage() => new HPdfPage(this, Check(Native.HPDF_AddPage(handle)));

        public HPdfImage LoadPngImageFromFile(string filename) =>
            new HPdfImage(this, Check(Native.HPDF_LoadPngImageFromFile(handle, filename)));

        public HPdfExtGState CreateExtGState() => new HPdfExtGState(this, Check(Native.HPDF_CreateExtGState(handle)));

        public void SaveToFile(string filename) => Check(Native.HPDF_SaveToFile(handle, filename));

        public void FreeDoc()
        {
            Native.HPDF_Free(handle);
            handle = IntPtr.Zero;
        }
    }

    /// <summary>
    /// A libharu object of one document: its handle, and the document that reports its errors.
    /// </summary>
    public abstract class HPdfObject
    {
        internal readonly HPdfDoc doc;
        internal readonly IntPtr handle;

        internal HPdfObject(HPdfDoc doc, IntPtr handle)
        {
            this.doc = doc;
            this.handle = handle;
        }
    }

    public class HPdfFont : HPdfObject
    {
        internal HPdfFont(HPdfDoc doc, IntPtr handle) : base(doc, handle) { }
    }

    public class HPdfImage : HPdfObject
    {
        internal HPdfImage(HPdfDoc doc, IntPtr handle) : base(doc, handle) { }

        public uint GetWidth() => doc.Check(Native.HPDF_Image_GetWidth(handle));

        public uint GetHeight() => doc.Check(Native.HPDF_Image_GetHeight(handle));
    }

    public class HPdfExtGState : HPdfObject
    {
        internal HPdfExtGState(HPdfDoc doc, IntPtr handle) : base(doc, handle) { }

        public void SetBlendMode(HPdfBlendMode mode) => doc.Check(Native.HPDF_ExtGState_SetBlendMode(handle, mode));

        public void SetAlphaStroke(float value) => doc.Check(Native.HPDF_ExtGState_SetAlphaStroke(handle, value));

        public void SetAlphaFill(float value) => doc.Check(Native.HPDF_ExtGState_SetAlphaFill(handle, value));
    }

    public class HPdfPage : HPdfObject
    {
        internal HPdfPage(HPdfDoc doc, IntPtr handle) : base(doc, handle) { }

        public void SetSize(HPdfPageSizes size, HPdfPageDirection direction) => doc.Check(Native.HPDF_Page_SetSize(handle, size, direction));

        public float GetWidth() => doc.Check(Native.HPDF_Page_GetWidth(handle));

        public float GetHeight() => doc.Check(Native.HPDF_Page_GetHeight(handle));

        public void SetRGBFill(float r, float g, float b) => doc.Check(Native.HPDF_Page_SetRGBFill(handle, r, g, b));

        public HPdfRGBColor GetRGBFill() => doc.Check(Native.HPDF_Page_GetRGBFill(handle));

        public void SetFontAndSize(HPdfFont font, float size) => doc.Check(Native.HPDF_Page_SetFontAndSize(handle, font.handle, size));

        public void BeginText() => doc.Check(Native.HPDF_Page_BeginText(handle));

        public void EndText() => doc.Check(Native.HPDF_Page_EndText(handle));

        public void TextOut(float x, float y, string text) => doc.Check(Native.HPDF_Page_TextOut(handle, x, y, HPdfDoc.Text(text)));

        public void ShowText(string text) => doc.Check(Native.HPDF_Page_ShowText(handle, HPdfDoc.Text(text)));

        public void MoveTextPos(float x, float y) => doc.Check(Native.HPDF_Page_MoveTextPos(handle, x, y));

        /// <summary>How many characters of the text fit in the width; realWidth gets their width.</summary>
        public uint MeasureText(string text, float width, bool wordwrap, ref float realWidth) =>
            doc.Check(Native.HPDF_Page_MeasureText(handle, HPdfDoc.Text(text), width, wordwrap, ref realWidth));

        public float TextWidth(string text) => doc.Check(Native.HPDF_Page_TextWidth(handle, HPdfDoc.Text(text)));

        public void SetLineWidth(float lineWidth) => doc.Check(Native.HPDF_Page_SetLineWidth(handle, lineWidth));

        public void Rectangle(float x, float y, float width, float height) => doc.Check(Native.HPDF_Page_Rectangle(handle, x, y, width, height));

        public void Fill() => doc.Check(Native.HPDF_Page_Fill(handle));

        public void GSave() => doc.Check(Native.HPDF_Page_GSave(handle));

        public void GRestore() => doc.Check(Native.HPDF_Page_GRestore(handle));

        public void SetExtGState(HPdfExtGState extGState) => doc.Check(Native.HPDF_Page_SetExtGState(handle, extGState.handle));

        public void DrawImage(HPdfImage image, float x, float y, float width, float height) =>
            doc.Check(Native.HPDF_Page_DrawImage(handle, image.handle, x, y, width, height));
    }
}
