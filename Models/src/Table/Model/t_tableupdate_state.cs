/*
 * Stores one row per table name with the time its entry was created and the time it was last
 * updated, keyed by id. It is a plain class with no base type and no change notification.
 */
using System;
using Model.Attributes;

namespace Table.Model
{
	public class t_tableupdate_state
	{
		private int id_field;

		private string TableName_field;

		/// <summary>
		/// Both timestamps stay at DateTime.MinValue until they are assigned.
		/// </summary>
		private DateTime CreateDateTime_field;

		private DateTime LastUpdateDateTime_field;

		[PrimaryKey]
		[Identity]
		public int id
		{
			get
			{
				return id_field;
			}
			set
			{
				id_field = value;
			}
		}

		public string TableName
		{
			get
			{
				return TableName_field;
			}
			set
			{
				TableName_field = value;
			}
		}

		public DateTime CreateDateTime
		{
			get
			{
				return CreateDateTime_field;
			}
			set
			{
				CreateDateTime_field = value;
			}
		}

		public DateTime LastUpdateDateTime
		{
			get
			{
				return LastUpdateDateTime_field;
			}
			set
			{
				LastUpdateDateTime_field = value;
			}
		}
	}
}
