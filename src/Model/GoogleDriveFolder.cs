/*
 * Represents one node in a folder tree for a tree view with three-state check boxes. Each node
 * reaches its parent through _parent, which AddChild or Initialize sets. A tree built by assigning
 * Children lists directly therefore needs Initialize called on its root; without it, checks do not
 * reach parents and expansion does not climb. Checking a node pushes the value down to every
 * descendant, then moves upward. There, each parent becomes true or false when all its children
 * agree, and null when they differ.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MiriNo.Model
{
    public class GoogleDriveFolder : INotifyPropertyChanged
    {

        public string FolderId { get; set; }
        public string Name { get; set; }
        private bool _isSelected;
        private bool _isExpanded;
        private GoogleDriveFolder _parent;


        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Raises IsSelected only when the value actually changes.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    NotifyPropertyChanged("IsExpanded");
                }

                // Expand all the way up to the root.
                if (_isExpanded && _parent != null)
                {
                    _parent.IsExpanded = true;
                }
            }
        }

        private bool? _isChecked = false;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Passes both directions to SetIsChecked, so a check made in the view moves down
                // to the children and up to the parents.
                SetIsChecked(value, true, true);
                NotifyPropertyChanged("IsChecked");
            }
        }
        public List<GoogleDriveFolder> Children { get; set; }

        /// <summary>
        /// Children is null on a new node, so a list must be assigned before the first call. The
        /// child's parent link is set before it is added.
        /// </summary>
        public void AddChild(GoogleDriveFolder child)
        {
            child._parent = this;
            Children.Add(child);
        }

        public void Initialize()
        {
            if (Children != null)
            {
                foreach (GoogleDriveFolder child in Children)
                {
                    child._parent = this;
                    child.Initialize();
                }
            }
        }

        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // Returns early when nothing changed, which ends the recursion once a parent's
            // recomputed state matches what it already holds.
            if (value == _isChecked) return;

            _isChecked = value;

            // A null (indeterminate) state is not pushed down, so children keep their own values.
            // Children are told not to update their parent, so the parent is recomputed once from
            // this node rather than once per child.
            if (updateChildren && _isChecked.HasValue && Children != null)
                Children.ForEach(c => c.SetIsChecked(_isChecked, true, false));

            if (updateParent && _parent != null)
                _parent.VerifyCheckedState();

            NotifyPropertyChanged("IsChecked");
        }

        /// <summary>
        /// Derives this node's state from its children. For example, children true and true give
        /// true; true and false give null at the second child, and the loop stops there. With no
        /// children, or an empty list, the state stays null. The result is then applied with
        /// updateParent set, so the recomputation continues toward the root.
        /// </summary>
        private void VerifyCheckedState()
        {
            bool? state = null;
            if (Children != null)
            {
                for (int i = 0; i < Children.Count; i++)
                {
                    bool? current = Children[i].IsChecked;
                    if (i == 0)
                    {
                        state = current;
                    }
                    else if (state != current)
                    {
                        state = null;
                        break;
                    }
                }
            }
            SetIsChecked(state, false, true);
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }
}
