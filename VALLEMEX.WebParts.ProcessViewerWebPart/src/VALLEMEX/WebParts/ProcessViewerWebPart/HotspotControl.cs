using System;
using System.Collections.Generic;
using System.Windows;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.ProcessViewerWebPart {
  public class HotspotControl : PolygonControl {
    /// <summary>
    /// Both events start with an empty handler, so they can be raised with no subscribers and need
    /// no null check.
    /// </summary>
    public event Action<ActivityListItem> ActivitySelected = a => {};
    public event Action<ActivityListItem> ProcessSelected = a => {};

    private readonly string id;
    private ActivityControl selectedActivity;

    private static double cellWidth = WebPartProperties.CellWidth;
    private static double cellHeight = WebPartProperties.CellHeight;

    // Constructors
    public HotspotControl(string id, IEnumerable<FlowChartListItem> activities)
      : base(activities, cellWidth, cellHeight, WebPartProperties.ShowGridBorders)
    {
      // store the id
      this.id = id;

      // iterate over the activities
      foreach (ActivityListItem activity in activities)
      {
        var control = new ActivityControl(activity);
        control.ProcessSelected += i => ProcessSelected(i);
        // Only a different previous activity is cleared, so reselecting the same activity keeps
        // its highlight and still raises ActivitySelected.
        control.Selected += 
          i => {
            // if previous selected activity is not the same as control clear selection
            if (selectedActivity != null && !selectedActivity.Equals(control)) selectedActivity.ClearSelection();
            // save that this is our selected activity
            selectedActivity = control;
            // fire the activity selected event
            ActivitySelected(i);
          };
 
        // Activities without a hotspot area still get a control and handlers, but it is never
        // added, so they cannot be clicked.
        if (!String.IsNullOrWhiteSpace(activity.HotspotArea))
        {
          AddItem(activity, control);
        }
      }
    }

    // Properties
    public string ID {
      get { return id; }
    }

    // Methods
    public void ClearSelection() {
      // if there is a selection
      if (selectedActivity != null) selectedActivity.ClearSelection();
      // set the selected activity to null
      selectedActivity = null;
    }
  }
}
