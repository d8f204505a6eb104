/*
 * Three choices for a target file that already exists; default(FileExistsAction) is Overwrite, the
 * zero member.
 */
namespace ComBusinessLayer.WebApiBusiness
{
    public enum FileExistsAction
    {
        Overwrite,
        Append,
        Cancel
    }
}
