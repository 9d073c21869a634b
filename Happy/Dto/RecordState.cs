/*
 * Marks a record as added, modified or deleted.
 */
namespace Happy.Dto
{
    public enum RecordState
    {
        Added,
        Modified,
        Deleted
    }
}
