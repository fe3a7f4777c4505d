/*
 * Shows one decision of the flow chart as a card with its title and description, and lets the user
 * cycle its state, edit, delete or add a neighbouring decision. The control changes no list data
 * itself: it raises AddAjacent, Updated and Deleted, and the subscriber (LayoutRoot) acts on the
 * list. Edit mode, entered by the edit button and left by saving, decides which buttons are shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace VALLEMEX.WebParts.DecisionTaskWebPart
{
	public partial class DecisionControl : UserControl
	{
		/// <summary>
		/// Each event starts with an empty handler, so raising it needs no null check even when
		/// nothing has subscribed.
		/// </summary>
		public event Action<DecisionControl, DecisionLocation> AddAjacent = (s, e) => { };

		public event Action<DecisionControl> Updated = s => { };

		public event Action<DecisionControl> Deleted = s => { };


		public DecisionControl(string id, string title, string description)
		{
			InitializeComponent();
			ID = id;
			TitleTextBlock.Text = Title = title;
			DescriptionTextBlock.Text = Description = description;
			// Leaving the add options closes the popup that AddButton_Click opened.
			AddOptions.MouseLeave += (s, e) => Popup.IsOpen = false;
		}

		/// <summary>
		/// The list-item ID.
		/// </summary>
		public String ID { get; private set; }
		/// <summary>
		/// This decision's title.
		/// </summary>
		public String Title { get; private set; }
		/// <summary>
		/// This decision's description.
		/// </summary>
		public String Description { get; private set; }
		/// <summary>
		/// This decision's state.
		/// </summary>
		public DecisionState State { get; private set; }

		private void SaveButton_Click(object s, EventArgs e)
		{
			Updated(this);
			ChangeMenuVisibility(false);
		}

		private void StateButton_Click(object s, EventArgs e)
		{
			// Clicks cycle Unknown, Active, Inactive, then back to Unknown; State starts as
			// Unknown, the enum's default. The final else catches Inactive. Each step also swaps
			// both images.
			if (State == DecisionState.Unknown)
			{
				State = DecisionState.Active;
				DecisionImage.Source = new BitmapImage(new Uri("Images/decision2.png", UriKind.Relative));
				StateImage.Source = new BitmapImage(new Uri("Images/check.png", UriKind.Relative));
			}
			else if (State == DecisionState.Active)
			{
				State = DecisionState.Inactive;
				DecisionImage.Source = new BitmapImage(new Uri("Images/decision3.png", UriKind.Relative));
				StateImage.Source = new BitmapImage(new Uri("Images/x.png", UriKind.Relative));
			}
			else
			{
				State = DecisionState.Unknown;
				DecisionImage.Source = new BitmapImage(new Uri("Images/decision1.png", UriKind.Relative));
				StateImage.Source = new BitmapImage(new Uri("Images/question.png", UriKind.Relative));
			}
		}

		private void AddButton_Click(object s, EventArgs e)
		{
			Popup.IsOpen = true;
		}

		private void DeleteButton_Click(object s, EventArgs e)
		{
			Deleted(this);
		}

		private void EditButton_Click(object s, EventArgs e)
		{
			ChangeMenuVisibility(true);
		}

		private void ChangeMenuVisibility(bool editMode)
		{
			// Edit mode shows Save, State and Delete and hides Edit and Add; leaving it does the
			// reverse.
			SaveButton.Visibility = StateButton.Visibility = DeleteButton.Visibility = editMode ?
				Visibility.Visible :
				Visibility.Collapsed;
			EditButton.Visibility = AddButton.Visibility = editMode ? Visibility.Collapsed : Visibility.Visible;
		}

		private void AddAbove_Click(object s, EventArgs e)
		{
			// The popup is closed before the event is raised, so it does not stay open over the
			// chart while the new item is added.
			Popup.IsOpen = false;
			AddAjacent(this, DecisionLocation.Above);
		}

		private void AddBelow_Click(object s, EventArgs e)
		{
			Popup.IsOpen = false;
			AddAjacent(this, DecisionLocation.Below);
		}

		private void AddAfter_Click(object s, EventArgs e)
		{
			Popup.IsOpen = false;
			AddAjacent(this, DecisionLocation.After);
		}
	}

	public enum DecisionState
	{
		Unknown,
		Active,
		Inactive
	}
	public enum DecisionLocation
	{
		Above,
		Below,
		After
	}
}
