using System;
using System.Collections;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A collection of a control's objects, shown as one node of the configuration dialog.
	/// </summary>
	public abstract class BaseCollection : IBaseCollection, IList
	{
		#region Fields

		protected internal ArrayList _list = new ArrayList();
		protected internal string _name = "";
		protected internal string _rootChildName = "Item";
		protected internal UIConfigDialog _dialog = null;
		protected IBaseControl _control;

		#endregion

		#region Constructor

		/// <summary>
		/// Makes an empty collection of the control.
		/// </summary>
		public BaseCollection(IBaseControl basecontrol)
		{
			_control = basecontrol;
		}

		#endregion

		#region Members

		/// <summary>
		/// The number of objects in the collection.
		/// </summary>
		public int Count
		{
			get {return _list.Count;}
		}

		/// <summary>
		/// Adds an object; IList.Add comes here.
		/// </summary>
		protected virtual int Add(object o)
		{
			return _list.Add(o);
		}

		/// <summary>
		/// Makes a new object and adds it.
		/// </summary>
		protected abstract IBaseObject CreateObject();

		/// <summary>
		/// Whether a copied object may be pasted into the collection.
		/// </summary>
		protected virtual bool CanPaste(object pasteobject)
		{
			return false;
		}

		/// <summary>
		/// Makes a new object, with its tree node when the configuration dialog shows the collection.
		/// </summary>
		public IBaseObject TreeInsertNew()
		{
			IBaseObject o = CreateObject();
			if(_dialog != null)
				_dialog.AddNode(this, o);
			return o;
		}

		/// <summary>
		/// Adds a copy of source under a name of its own, when CanPaste accepts it; else returns null.
		/// </summary>
		internal IBaseObject TreePaste(BaseCollectionObject source)
		{
			if(!CanPaste(source))
				return null;
			XMLPersist info = new XMLPersist(new System.Xml.XmlDocument().CreateElement("Copy"));
			source.Persist(info, true);
			BaseCollectionObject copy = (BaseCollectionObject)Activator.CreateInstance(source.GetType(), true);
			copy.PutName(source.GetName());
			Add(copy);
			string name = copy.GetName();
			copy.Persist(info, false);
			copy.PutName(name);
			if(_dialog != null)
				_dialog.AddNode(this, copy);
			StaticUpdate();
			return copy;
		}

		/// <summary>
		/// Repaints the control.
		/// </summary>
		public void StaticUpdate()
		{
			((BaseControl)_control).StaticUpdate();
		}

		object IBaseCollection.Find(object index)
		{
			if(index is int)
			{
				int i = (int)index;
				if(i >= 0 && i < _list.Count)
					return _list[i];
			}
			else
			{
				foreach(IBaseObject obj in _list)
				{
					if(obj == index || Equals(obj.GetName(), index))
						return obj;
				}
			}
			throw new ArgumentException("The collection holds no such object.");
		}

		#endregion

		#region IList

		int IList.Add(object value)
		{
			return Add(value);
		}

		void IList.Clear()
		{
			_list.Clear();
		}

		bool IList.Contains(object value)
		{
			return _list.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return _list.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			_list.Insert(index, value);
		}

		void IList.Remove(object value)
		{
			_list.Remove(value);
		}

		void IList.RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get {return _list[index];}
			set {_list[index] = value;}
		}

		bool IList.IsFixedSize
		{
			get {return false;}
		}

		bool IList.IsReadOnly
		{
			get {return false;}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			_list.CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get {return false;}
		}

		object ICollection.SyncRoot
		{
			get {return this;}
		}

		/// <summary>
		/// Enumerates the objects.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion
	}
}
