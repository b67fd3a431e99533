/*
 * Holds shared upload constants: a fixed Guid, a base mutex name with "_A" and "_B" variants built
 * from it, and fragments for writing quoted name="value" attributes.
 */
using System;

internal class UploadConstants
{
    internal static string UploadMutexName = "Local\\SDDGGYuploadfileMutext";
    public static Guid UploadId = new Guid("3cd95539-d8d4-42e2-9fc5-a8ef53591d82");
    internal static string ParentFileNameAttribute = "parent_file_name=\"";
    internal static string RevitVersionAttribute = " revit_version=\"";
    internal static string MimeTypeAttribute = " mime_type=\"text/grasshopper\"";
    internal static string AttributeEnd = "\"";
    internal static string SourceAttribute = "parent_file_name=\"";
    internal static string ScriptAttribute = "parent_file_name=\"";
    /// <summary>
    /// Built from UploadMutexName, which static initialization in textual order has already set.
    /// </summary>
    internal static string UploadMutexNameA = UploadMutexName + "_A";
    internal static string UploadMutexNameB = UploadMutexName + "_B";
}
