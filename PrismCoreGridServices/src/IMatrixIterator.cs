/*
 * Cursor contract over matrix records. It exposes the current record's member ranges, value, index
 * and caption or unique-name strings, lets MoveNext, Reset and Close drive the cursor, and reports
 * state through IsClosed.
 */
namespace Prism.Core.GridServices
{
	public interface IMatrixIterator
	{
		int CurrentIndex {get;}
		MemberRange[] CurrentRecord {get;}
		
		ValueRange CurrentValue {get;}
		int CountValues{get;}
		int Count{get;}
		bool IsClosed {get;}

		bool CurrentRecordHasHiddenRowMembers{get;}
		bool CurrentRecordHasHiddenColMembers{get;}

		void Reset();
		void Close();

		string CurrentRecordUniqueNameString();			
		string CurrentRecordCaptionString();

		MemberRange CurrentMemberRangeByDimensionality(string dimensionUniqueName);
		bool MoveNext();
	}
}
