/*
 * Holds a name and id; it displays as its name, or as its name with a family count.
 */
using System;

namespace WeldeRex
{
	public class DbSubject : Parent
	{
		public DbSubject(string name, Guid id)
		{
			mName = name;
			mGuid = id;
		}

		public override string ToString()
		{
			return mName;
		}

		public string GetNameAndCount(CheckType checkType)
		{
			long count = mDatabase.FamilyTable.Count(checkType);
			// For example, name "A" with count 3 gives "A(3)".
			return mName + "(" + (count).ToString() + ")";
		}
	}
}
