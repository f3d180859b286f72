/*
 * Row types for the walk-pet tables, each keyed by the string id that DataBase uses as its
 * dictionary key. Every public property is backed by a private field. The property names are what
 * the JSON keys must match when DataBase deserializes a table.
 */
using System;

namespace net.ib.dt.db.vo
{
	/// <summary>
	/// 表格名:tb_walkPet 遛宠
	/// </summary>
	[Serializable()]
	public class WalkPetVO : DbBaseData
	{
		private string _id;
		/// <summary>
		/// Overrides the abstract id so that DataBase.Load can index the row. The JSON id must be a
		/// JSON string for the default deserializer to fill it.
		/// </summary>
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
	}

	/// <summary>
	/// 表格名:tb_walkPetScene 遛宠场景
	/// </summary>
	[Serializable()]
	public class WalkPetSceneVO : DbBaseData
	{
		private string _id;
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
	}

	/// <summary>
	/// 表格名:tb_walkPetDialogAuto 遛宠相遇时宠物自己说的话(最多三句: 文本ID, 动作ID, 时长)
	/// </summary>
	[Serializable()]
	public class WalkPetDialogAutoVO : DbBaseData
	{
		private string _id;
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// This is the first of up to three lines, each with a text id, an action id and a
		/// duration. Slots 2 and 3 repeat the same three properties.
		/// </summary>
		private string _text1;
		public  string text1
		{
			get { return _text1; }
			set { _text1 = value; }
		}
		/// <summary>
		/// The action ids and durations are value types, so a row whose JSON lacks a slot leaves
		/// them at 0.
		/// </summary>
		private int _actID1;
		public  int actID1
		{
			get { return _actID1; }
			set { _actID1 = value; }
		}
		private float _time1;
		public  float time1
		{
			get { return _time1; }
			set { _time1 = value; }
		}
		private string _text2;
		public  string text2
		{
			get { return _text2; }
			set { _text2 = value; }
		}
		private int _actID2;
		public  int actID2
		{
			get { return _actID2; }
			set { _actID2 = value; }
		}
		private float _time2;
		public  float time2
		{
			get { return _time2; }
			set { _time2 = value; }
		}
		private string _text3;
		public  string text3
		{
			get { return _text3; }
			set { _text3 = value; }
		}
		private int _actID3;
		public  int actID3
		{
			get { return _actID3; }
			set { _actID3 = value; }
		}
		private float _time3;
		public  float time3
		{
			get { return _time3; }
			set { _time3 = value; }
		}
	}

	/// <summary>
	/// 表格名:tb_walkPetDialogInter 聊天内容含关键字(文本ID)时宠物随机回答三句之一
	/// </summary>
	[Serializable()]
	public class WalkPetDialogInterVO : DbBaseData
	{
		private string _id;
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		private string _key;
		public  string key
		{
			get { return _key; }
			set { _key = value; }
		}
		/// <summary>
		/// The answers are three separate properties. A missing answer key leaves its property
		/// null.
		/// </summary>
		private string _ans1;
		public  string ans1
		{
			get { return _ans1; }
			set { _ans1 = value; }
		}
		private string _ans2;
		public  string ans2
		{
			get { return _ans2; }
			set { _ans2 = value; }
		}
		private string _ans3;
		public  string ans3
		{
			get { return _ans3; }
			set { _ans3 = value; }
		}
	}

	/// <summary>
	/// 表格名:tb_walkPetDialogMeet 遛宠碰面时要回答的话(文本ID)
	/// </summary>
	[Serializable()]
	public class WalkPetDialogMeetVO : DbBaseData
	{
		private string _id;
		public override string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Holds a text id, which the TextExtensions shorthand can turn into display text.
		/// </summary>
		private string _ans;
		public  string ans
		{
			get { return _ans; }
			set { _ans = value; }
		}
	}
}
