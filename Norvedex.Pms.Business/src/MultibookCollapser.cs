/*
 * Packs column spans into as few groups as it can, so that no two spans in a group overlap in
 * columns, and prefers joining spans that share a row. Callers add spans with FeedSpan. Collapse
 * then starts with one group per span and repeatedly folds one group into another compatible one
 * until no merge is possible.
 */
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	public class MultibookCollapser
	{
		public class Record
		{
			public int row;
			public int minCol;
			public int length;
			public int maxCol;
			public Record(int row, int minCol, int length)
			{
				this.row = row;
				this.minCol = minCol;
				this.length = length;
				// Columns are inclusive, so col 3 with length 4 covers 3 through 6.
				maxCol = minCol + length - 1;
			}
		}

		public class CombinedRecord
		{
			public List<Record> records = new List<Record>();
			/// <summary>
			/// Returns false if any record overlaps the inclusive range minCol..maxCol; the four
			/// tests together cover every overlap, so 3..6 blocks 6..8 but leaves 7..9 free. Rows
			/// are not compared.
			/// </summary>
			public bool IsFree(int minCol, int maxCol)
			{
				foreach (Record r in records)
				{
					if (r.minCol < minCol && r.maxCol >= minCol) return false; // crosses mincol
					if (r.minCol >= minCol && r.maxCol <= maxCol) return false; // inside
					if (r.maxCol > maxCol&& r.minCol <= maxCol) return false; // crosses maxcol
					if (r.minCol <= minCol && r.maxCol >= maxCol) return false; // contains
				}
				return true;
			}
			public bool CanMerge(CombinedRecord cr)
			{
				foreach (Record r in cr.records)
				{
					if (!IsFree(r.minCol, r.maxCol)) return false;
				}
				return true;
			}

			bool IsInRow(int row)
			{
				foreach (Record r in records)
				{
					if (r.row == row) return true;
				}
				return false;
			}
			/// <summary>
			/// True when the two groups share at least one row.
			/// </summary>
			public bool IsRowAffinity(CombinedRecord cr)
			{
				foreach (Record r in cr.records)
				{
					if (IsInRow(r.row)) return true;
				}
				return false;
			}
		}

		public List<Record> records = new List<Record>();

		public void FeedSpan(int row, int col, int length)
		{
			Record mr = new Record(row, col, length);
			records.Add(mr);
		}

		public List<CombinedRecord> Collapse()
		{
			List<CombinedRecord> groups = new List<CombinedRecord>();
			if (records.Count == 0) return groups;
			foreach (Record mr in records)
			{
				// create a group for each record
				CombinedRecord cr = new CombinedRecord();
				cr.records.Add(mr);
				groups.Add(cr);
			}
			while (tryCompact(groups))
			{
			}
			return groups;
		}

		private bool tryCompact(List<CombinedRecord> groups)
		{
			for (int i=0; i< groups.Count; i++)
			{
				CombinedRecord group = groups[i];
				// Works on a copy without the current group. If that group is merged into another,
				// the copy becomes the new list, one group shorter, so the loop in Collapse must
				// end.
				List<CombinedRecord> otherGroups = new List<CombinedRecord>(groups);
				otherGroups.Remove(group);
				if (tryCompactOne(group, otherGroups))
				{
					// something happened
					groups.Clear();
					groups.AddRange(otherGroups);
					return true;
				}
			}
			// nothing happened
			return false;
		}

		private bool tryCompactOne(CombinedRecord which, List<CombinedRecord> groups)
		{
			CombinedRecord other = null;
			List<CombinedRecord> affinities = new List<CombinedRecord>();
			List<CombinedRecord> others = new List<CombinedRecord>();
			foreach (CombinedRecord cr in groups)
			{
				if (which.CanMerge(cr))
				{
					if (which.IsRowAffinity(cr)) affinities.Add(cr); else others.Add(cr);
				}
			}
			// The first compatible group in list order wins, with groups that share a row taking
			// priority.
			if (affinities.Count > 0) other = affinities[0];
			else if (others.Count > 0) other = others[0];
			if (other == null) return false;
			other.records.AddRange(which.records);
			return true;
		}

	}
}
