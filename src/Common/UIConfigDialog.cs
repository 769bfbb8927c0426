using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The configuration dialog: a control's objects as a tree, the selected one in a property grid,
	/// and Add, Delete, Copy and Paste on the tree.
	/// </summary>
	public class UIConfigDialog : Form
	{
		#region Fields

		internal TreeView _tree = new TreeView();
		internal PropertyGrid _grid = new PropertyGrid();
		private BaseCollectionObject _copy = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Makes an empty dialog.
		/// </summary>
		public UIConfigDialog()
		{
			Text = "Configuration";
			ClientSize = new Size(600, 400);
			_tree.Dock = DockStyle.Left;
			_tree.Width = 200;
			_tree.HideSelection = false;
			_tree.AfterSelect += new TreeViewEventHandler(OnAfterSelect);
			_grid.Dock = DockStyle.Fill;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			foreach(string command in new string[] {"Add", "Delete", "Copy", "Paste"})
			{
				Button button = new Button();
				button.Text = command;
				button.Click += new EventHandler(OnCommand);
				buttons.Controls.Add(button);
			}
			Controls.Add(_grid);
			Controls.Add(_tree);
			Controls.Add(buttons);
		}

		#endregion

		#region Objects

		/// <summary>
		/// Adds an object as a top node of the given text.
		/// </summary>
		public TreeNode AddObject(object value, string name)
		{
			TreeNode node = _tree.Nodes.Add(name);
			node.Tag = value;
			return node;
		}

		/// <summary>
		/// Adds a collection and its objects; the collection keeps the dialog until it closes.
		/// </summary>
		public void AddObject(object value)
		{
			BaseCollection collection = value as BaseCollection;
			TreeNode node = AddObject(value, collection != null ? collection._name : "Images");
			if(collection != null)
				collection._dialog = this;
			foreach(IBaseObject obj in (IEnumerable)value)
				AddNode(node, obj);
			node.Expand();
		}

		/// <summary>
		/// Adds the node of a new object under its collection's node.
		/// </summary>
		internal void AddNode(BaseCollection collection, IBaseObject obj)
		{
			AddNode(FindNode(_tree.Nodes, collection), obj);
		}

		private void AddNode(TreeNode parent, IBaseObject obj)
		{
			TreeNode node = parent.Nodes.Add(obj.GetName());
			node.Tag = obj;
			if(obj is BaseCollectionObject)
				((BaseCollectionObject)obj)._node = node;
		}

		private TreeNode FindNode(TreeNodeCollection nodes, object value)
		{
			foreach(TreeNode node in nodes)
			{
				if(node.Tag == value)
					return node;
				TreeNode child = FindNode(node.Nodes, value);
				if(child != null)
					return child;
			}
			return null;
		}

		/// <summary>
		/// Selects the node of an object; null selects the first node.
		/// </summary>
		public void SetSelectedObject(object value)
		{
			TreeNode node = value == null ? (_tree.Nodes.Count > 0 ? _tree.Nodes[0] : null) : FindNode(_tree.Nodes, value);
			_tree.SelectedNode = node;
			_grid.SelectedObject = node == null ? null : node.Tag;
		}

		/// <summary>
		/// Shows the selected object's current values.
		/// </summary>
		public void RefreshPropGrid()
		{
			_grid.Refresh();
		}

		#endregion

		#region Commands

		/// <summary>
		/// Runs Add or Paste on a selected collection, Copy or Delete on a selected object.
		/// </summary>
		internal void Command(string command)
		{
			TreeNode node = _tree.SelectedNode;
			if(node == null)
				return;
			BaseCollection collection = node.Tag as BaseCollection;
			BaseCollectionObject obj = node.Tag as BaseCollectionObject;
			if(command == "Add" && collection != null)
			{
				SetSelectedObject(collection.TreeInsertNew());
			}
			else if(command == "Paste" && collection != null && _copy != null)
			{
				IBaseObject pasted = collection.TreePaste(_copy);
				if(pasted != null)
					SetSelectedObject(pasted);
			}
			else if(command == "Copy" && obj != null)
			{
				_copy = obj;
			}
			else if(command == "Delete" && obj != null)
			{
				obj.TreeRemove();
				node.Remove();
			}
		}

		private void OnCommand(object sender, EventArgs e)
		{
			Command(((Button)sender).Text);
		}

		private void OnAfterSelect(object sender, TreeViewEventArgs e)
		{
			_grid.SelectedObject = e.Node.Tag;
		}

		/// <summary>
		/// Lets the collections go of the dialog.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			foreach(TreeNode node in _tree.Nodes)
			{
				if(node.Tag is BaseCollection)
					((BaseCollection)node.Tag)._dialog = null;
			}
			base.OnFormClosed(e);
		}

		#endregion
	}
}
