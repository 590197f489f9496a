using System;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Results of one autocomplete search, addressed by item index and column index.
    /// </summary>
    public interface IAutocompleteSearch
    {
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        String GetText(Int32 item, Int32 column);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        Object GetObject(Int32 item, Int32 column);

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        Int32 Count { get; }

        /// <summary>
        /// Gets the column count.
        /// </summary>
        /// <value>The column count.</value>
        Int32 ColumnCount { get; }
        
        /// <summary>
        /// Gets the tooltip.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        String GetTooltip(Int32 item);
    }


    /// <summary>
    /// Runs a search from two pieces of input text and returns the matches.
    /// </summary>
    public interface IAutocompleteSource
    {
        /// <summary>
        /// Searches the specified text1.
        /// </summary>
        /// <param name="text1">The text1.</param>
        /// <param name="text2">The text2.</param>
        /// <returns></returns>
        IAutocompleteSearch Search(String text1, string text2);
    }
}
