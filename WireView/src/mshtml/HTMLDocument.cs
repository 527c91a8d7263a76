/*
 * Declares local COM interop types for the mshtml library: a context-menu handler delegate taking
 * an event object, and an empty IDispatch interface for that object, both matched to the library's
 * types by their identifiers.
 */
using System.Runtime.InteropServices;

namespace mshtml
{
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLDocumentEvents2_oncontextmenuEventHandler")]
    public delegate bool HTMLDocumentEvents2_oncontextmenuEventHandler([MarshalAs(UnmanagedType.Interface), In] IHTMLEventObj pEvtObj);

    [ComImport, Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLEventObj
    {
    }
}
