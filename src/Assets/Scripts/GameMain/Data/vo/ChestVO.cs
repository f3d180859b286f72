/*
 * Plain DbBaseData record holding id, dropGroup, card and desc9 as strings; nothing is parsed or
 * checked, so any format inside them is left to the code that reads them.
 */
using System;

public class ChestVO : DbBaseData
{
	private string _id;
	private string _dropGroup;
	private string _card;
	private string _desc9;

	public ChestVO ()
	{}

	public override String id {
		get { return this._id; }
		set { this._id = value; }
	}
	public string dropGroup {
		get { return this._dropGroup; }
		set { this._dropGroup = value; }
	}
	public string card {
		get { return this._card; }
		set { this._card = value; }
	}
	public string desc9 {
		get { return this._desc9; }
		set { this._desc9 = value; }
	}
}
