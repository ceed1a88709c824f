namespace QueryTool.Paging
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for paging control methods
    /// </summary>
    public interface IPageControlContract
    {
        /// <summary>
        /// Method to return total count of all records
        /// </summary>
        /// <returns>Number of records</returns>
        int GetTotalCount();

        /// <summary>
        /// Method to return specified page of records within collection
        /// </summary>
        /// <param name="startingIndex">Index to first object on page</param>
        /// <param name="numberOfRecords">Numberof records to return</param>
        /// <returns>A collection of objects to bind with ListView</returns>
        ICollection<object> GetRecordsBy(int startingIndex, int numberOfRecords);
    }
}
