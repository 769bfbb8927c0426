using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// An object of a <see cref="BaseCollection"/>: named, painted and saved with its control.
	/// </summary>
	public class BaseCollectionObject : IBaseObject, IDisposable
	{
		#region Fields

		protected IBaseControl _control = null;
		internal BaseCollection _collection = null;
		internal TreeNode _node = null;
		private string _name = null;

		#endregion

		#region Name

		/// <summary>
		/// The object's name. Setting it names an object that has none; PutName renames.
		/// </summary>
		[Description("The name of the object."), ReadOnly(true)]
		public string Name
		{
			get {return _name;}
			set {if(_name == null) _name = value;}
		}

		/// <summary>
		/// Renames the object.
		/// </summary>
		public void PutName(string name)
		{
			_name = name;
		}

		/// <summary>
		/// The object's name.
		/// </summary>
		public string GetName()
		{
			return _name;
		}

		#endregion

		#region Control and Collection

		/// <summary>
		/// Joins the object to its control and collection.
		/// </summary>
		protected void Initialize(IBaseControl basecontrol, BaseCollection collection)
		{
			_control = basecontrol;
			_collection = collection;
		}

		/// <summary>
		/// The control that owns the object.
		/// </summary>
		public IBaseControl GetBaseControl()
		{
			return _control;
		}

		/// <summary>
		/// Repaints the control after a change of settings.
		/// </summary>
		public void StaticUpdate()
		{
			((BaseControl)_control).StaticUpdate();
		}

		/// <summary>
		/// Repaints the control after a change of value.
		/// </summary>
		public void DynamicUpdate()
		{
			((BaseControl)_control).DynamicUpdate();
		}

		/// <summary>
		/// The object's node while the configuration dialog shows it.
		/// </summary>
		public TreeNode GetTreeNode()
		{
			return _node;
		}

		/// <summary>
		/// Removes the object from its collection and repaints.
		/// </summary>
		public void TreeRemove()
		{
			_collection._list.Remove(this);
			StaticUpdate();
		}

		/// <summary>
		/// Holds nothing to release; objects that do re-implement IDisposable.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion

		#region Persistence and Painting

		/// <summary>
		/// Writes the object's name.
		/// </summary>
		protected virtual void WriteXML(XMLPersist info)
		{
			info.AddValue("Name", _name, "");
		}

		/// <summary>
		/// Reads the object's name.
		/// </summary>
		protected virtual void ReadXML(XMLPersist info)
		{
			info.GetValue("Name", ref _name, _name);
		}

		/// <summary>
		/// Writes the object to info, or reads it from info.
		/// </summary>
		internal void Persist(XMLPersist info, bool write)
		{
			if(write)
				WriteXML(info);
			else
				ReadXML(info);
		}

		/// <summary>
		/// Paints the object.
		/// </summary>
		public virtual void OnPaint(Graphics g)
		{
		}

		#endregion
	}
}
