using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// A collection that REPRESENTS a list of dates.
	/// </summary>
	[Serializable]
	public class DatePairList
	{
		/// <summary>
		/// Classifies the block found at each end of a range being added: absent, present but
		/// separate, touching or overlapping, or open-ended so it runs to the list end.
		/// </summary>
		private enum BlockType
		{
			Nonexistant = 0,
			Exists = 1,
			Overlaps = 2,
			EndBlock = 3
		}

		/// <summary>
		/// Holds disjoint blocks sorted by start date; a null start may appear only on the first
		/// block and a null end only on the last.
		/// </summary>
		[NotNull]
		private readonly List<DatePair> list = new List<DatePair>( );

		/// <summary>
		/// The number of blocks in this date pair list.
		/// </summary>
		public int Count
		{
			get { return list.Count; }
		}

		/// <summary>
		/// Gets the collection of dates.
		/// </summary>
		public List<DatePair> Dates
		{
			// Returns the live list, so callers that edit it can break the sorted, non-overlapping
			// order that Add and Delete depend on.
			get { return list; }
		}

		/// <summary>
		/// Adds a range of dates to this collection.
		/// </summary>
		/// <param name="startDate">The start of the date range.</param>
		/// <param name="endDate">The end of the date range.</param>
		public void Add( DateTime? startDate, DateTime? endDate )
		{
			int frontBlock;
			int backBlock;
			BlockType frontBlockType;
			BlockType backBlockType;
			// frontBlock is the last block starting at or before startDate, and backBlock is the
			// first block ending at or after endDate.
			FindFrontAndBackBlocks( startDate, endDate, out frontBlock, out backBlock, out frontBlockType, out backBlockType );

			// Removes every block that lies wholly inside the new range, which leaves the front
			// block and the back block next to each other.
			DeleteBlocks( frontBlock + 1, backBlock - 1 );

			if( frontBlockType == BlockType.Overlaps || backBlockType == BlockType.Overlaps )
			{
				// When both ends touch different blocks, the new range joins them; after the
				// earlier delete the back block sits at frontBlock + 1.
				if( frontBlockType == BlockType.Overlaps && backBlockType == BlockType.Overlaps )
					if( frontBlock != backBlock )
					{
						// Example: with 1–5 and 10–20 stored, adding 4–12 extends 1–5 to 1–20, and
						// the 10–20 block is then removed.
						list[frontBlock].EndDate = list[frontBlock + 1].EndDate;
						DeleteBlocks( frontBlock + 1, frontBlock + 1 );
					}

				// Only the front block touches, so it is stretched to the new end date.
				if( frontBlockType == BlockType.Overlaps && backBlockType != BlockType.Overlaps ) list[frontBlock].EndDate = endDate;
				// Only the back block touches, so it is stretched back to the new start date.
				if( frontBlockType != BlockType.Overlaps && backBlockType == BlockType.Overlaps ) list[frontBlock + 1].StartDate = startDate;
			}
			else
			{
				var newItem = new DatePair {StartDate = startDate, EndDate = endDate};
				// Nothing touches the new range, so it is inserted between the front and back
				// blocks to keep the list in order.
				list.Insert( frontBlock + 1, newItem );
			}
		}

		private void FindFrontAndBackBlocks( DateTime? startDate, DateTime? endDate, out int frontBlock, out int backBlock,
			out BlockType frontBlockType, out BlockType backBlockType )
		{
			frontBlock = -1;
			frontBlockType = BlockType.Nonexistant;
			backBlock = list.Count;
			backBlockType = BlockType.Nonexistant;

			// Use a skyscraper model, going from bottom to top
			for( int i = 0; i < list.Count; i++ )
			{
				DatePair block = list[i];

				// A null start stands for an open beginning, so a block with a null start always
				// qualifies as the front block.
				if( block.StartDate == null || ( startDate != null && block.StartDate <= startDate ) )
				{
					frontBlock = i;
					frontBlockType = BlockType.Exists;
					// The added day makes adjacent ranges merge: a block ending on the 5th joins a
					// range starting on the 6th.
					if( block.EndDate == null || ( startDate != null && block.EndDate.Value.AddDays( 1 ) >= startDate ) )
						frontBlockType = BlockType.Overlaps;
				}

				// The loop stops at the first block ending at or after endDate; a later block
				// cannot start before it, so no better back block exists.
				if( block.EndDate == null || ( endDate != null && block.EndDate >= endDate ) )
				{
					backBlock = i;
					backBlockType = BlockType.Exists;
					// Treats a block starting the day after endDate as touching, the same one-day
					// rule used for the front block.
					if( block.StartDate == null || ( endDate != null && endDate >= block.StartDate.Value.AddDays( -1 ) ) )
						backBlockType = BlockType.Overlaps;
					break;
				}
			}

			// An open start or end makes the range run to the list edge, so the block found on
			// that side is dropped in favour of the edge.
			if( startDate == null )
			{
				frontBlockType = BlockType.EndBlock;
				frontBlock = -1;
			}

			if( endDate == null )
			{
				backBlockType = BlockType.EndBlock;
				backBlock = list.Count;
			}
		}

		private void DeleteBlocks( int frontBlock, int backBlock )
		{
			// Removes from the back so the indexes still to be removed keep their positions; an
			// empty range such as (3, 2) removes nothing.
			for( int i = backBlock; i >= frontBlock; i-- )
				list.RemoveAt( i );
		}

		/// <summary>
		/// Adds a range of dates to this collection.
		/// </summary>
		/// <param name="dates">The range of dates.</param>
		public void Add( DatePair dates )
		{
			Add( dates.StartDate, dates.EndDate );
		}

		/// <summary>
		/// Adds a single day to the collection.
		/// </summary>
		/// <param name="date">The date.</param>
		public void Add( DateTime date )
		{
			Add( date, date );
		}

		/// <summary>
		/// Adds all of the blocks from one list into this one.
		/// </summary>
		/// <param name="datePairList">The DatePairList to add from.</param>
		public void Add( DatePairList datePairList )
		{
			foreach( DatePair dates in datePairList.list )
			{
				Add( dates.StartDate, dates.EndDate );
			}
		}

		/// <summary>
		/// Determines whether this date pair contains the given date.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <returns><c>true</c> if this date pair contains the given date; otherwise, <c>false</c>.</returns>
		public bool Contains( DateTime date )
		{
			foreach( DatePair dates in this.list )
			{
				// Blocks are sorted, so once a block starts after the date no later block can hold
				// it.
				if( dates.StartDate != null && dates.StartDate.Value > date ) return false;
				if( ( dates.StartDate == null || dates.StartDate.Value <= date ) && ( dates.EndDate == null || dates.EndDate.Value >= date ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// Translates this object back into relibale SQL constraints (empty string if nothing is in this list).
		/// </summary>
		/// <param name="field">The SQL field name (e.g. TransTime)</param>
		/// <returns>The constructed SQL string.</returns>
		public string ToSQL( [NotNull] string field )
		{
			// An empty list gives an empty string; otherwise the result is " AND (a OR b)", ready
			// to append to an existing WHERE clause.
			string prefix = " AND (";
			string postfix = "";
			string sql = "";
			foreach( DatePair dates in list )
			{
				sql += prefix + dates.ToSQL( field );
				prefix = " OR ";
				postfix = ")";
			}
			sql += postfix;
			return sql;
		}

		/// <summary>
		/// Deletes the specified start and end dates from this DatePairList.
		/// </summary>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		public void Delete( DateTime? startDate, DateTime? endDate )
		{
			int lastIndex;
			if( list.Count == 0 )
				return;

			if( startDate == null && endDate == null )
			{
				list.Clear( );
				return;
			}

			lastIndex = list.Count - 1;
			// When the range covers the whole span from the first start to the last end, clearing
			// the list is quicker than cutting blocks.
			if( list[0].StartDate != null && ( startDate == null || startDate.Value <= list[0].StartDate ) && list[lastIndex].EndDate != null && ( endDate == null || endDate.Value >= list[lastIndex].EndDate.Value ) )
			{
				list.Clear( );
				return;
			}

			// A reversed range, or one lying wholly outside the stored span, changes nothing.
			if( startDate != null && endDate != null && startDate.Value > endDate.Value ) return;
			if( endDate != null && list[0].StartDate != null && endDate.Value < list[0].StartDate.Value ) return;
			if( startDate != null && list[lastIndex].EndDate != null && startDate.Value > list[lastIndex].EndDate.Value ) return;

			int frontBlock = -1;
			int backBlock = list.Count;
			DatePair dates;

			// Help us find them
			if( endDate != null )
			{
				for( int i = lastIndex; i >= 0; i-- )
				{
					dates = list[i];
					// backBlock ends up as the last block starting on or before endDate.
					if( ( dates.StartDate != null && dates.StartDate.Value <= endDate.Value ) || dates.StartDate == null )
					{
						backBlock = i;
						break;
					}
				}
			}

			if( startDate != null )
			{
				for( int i = 0; i < list.Count; i++ )
				{
					dates = list[i];
					// frontBlock ends up as the first block ending on or after startDate.
					if( ( dates.EndDate != null && dates.EndDate.Value >= startDate.Value ) || dates.EndDate == null )
					{
						frontBlock = i;
						break;
					}
				}
			}

			// Go search for overlaps to clean up, edit &/or nuke
			if( endDate == null )
			{
				dates = list[frontBlock];

				// The front block keeps the part before the deleted range; when it starts inside
				// that range it is removed along with the rest.
				if( dates.StartDate == null || dates.StartDate.Value < startDate.Value ) dates.EndDate = startDate.Value.AddDays( -1 );
				else frontBlock--;

				DeleteBlocks( frontBlock + 1, lastIndex );
			}
			else if( startDate == null )
			{
				dates = list[backBlock];

				// The back block keeps the part after endDate, which now starts the day after it.
				if( dates.EndDate == null || dates.EndDate.Value > endDate.Value ) dates.StartDate = endDate.Value.AddDays( 1 );
				else backBlock++;

				DeleteBlocks( 0, backBlock - 1 );
			}
			else if( frontBlock == backBlock )
			{
				dates = list[frontBlock];

				if( dates.StartDate != null && startDate.Value <= dates.StartDate.Value && dates.EndDate != null && endDate.Value >= dates.EndDate.Value )
					DeleteBlocks( frontBlock, frontBlock );
				else if( dates.StartDate != null && startDate.Value <= dates.StartDate.Value )
					dates.StartDate = endDate.Value.AddDays( 1 );
				else if( dates.EndDate != null && endDate.Value >= dates.EndDate.Value )
					dates.EndDate = startDate.Value.AddDays( -1 );
				else
				{
					// The range lies strictly inside one block, so the block is split: it keeps
					// the part before the range and the part after is added back.
					DateTime? endDateStore = dates.EndDate;
					dates.EndDate = startDate.Value.AddDays( -1 );
					Add( endDate.Value.AddDays( 1 ), endDateStore );
				}
			}
			else
			{
				dates = list[backBlock];
				// A back block that ends inside the range is removed entirely; otherwise it is
				// trimmed to start the day after endDate.
				if( dates.EndDate != null && endDate.Value >= dates.EndDate.Value ) backBlock++;
				else dates.StartDate = endDate.Value.AddDays( 1 );

				dates = list[frontBlock];
				if( dates.StartDate != null && startDate.Value <= dates.StartDate.Value ) frontBlock--;
				else dates.EndDate = startDate.Value.AddDays( -1 );

				// Removes the blocks between the trimmed ends, and the ends themselves when they
				// were wholly covered.
				DeleteBlocks( frontBlock + 1, backBlock - 1 );
			}
		}
	}
}
