/*
 * Flow-chart control for one process. It builds an ActivityControl for each activity, forwards
 * that control's events, and keeps at most one activity selected. Only activities without a
 * HotspotArea are placed through the base AddItem. Hotspot activities still get controls and
 * handlers but are not added here.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    public class ProcessControl : VALLEMEX.WebParts.Common.FlowChartControl
    {
        private readonly string id;
        private ActivityControl selectedActivity;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action<ActivityListItem> ActivitySelected = a => { };
        public event Action<ActivityListItem> ProcessSelected = a => { };

        public ProcessControl(string id, IEnumerable<VALLEMEX.WebParts.Common.FlowChartListItem> activities)
            : base(activities, ProcessControl.cellWidth, ProcessControl.cellHeight, WebPartProperties.ShowGridBorders)
        {
            this.id = id;
            // Each activity is cast to ActivityListItem; any other FlowChartListItem type makes
            // the loop throw.
            foreach (ActivityListItem item in activities)
            {
                var control = new ActivityControl(item);
                control.ProcessSelected += a => ProcessSelected(a);
                control.Selected += i =>
                {
                    // Selecting a different control clears the previous selection first, so only
                    // one stays highlighted.
                    if (this.selectedActivity != null && !this.selectedActivity.Equals(control))
                        this.selectedActivity.ClearSelection();

                    this.selectedActivity = control;
                    ActivitySelected(i);
                };
                if (string.IsNullOrWhiteSpace(item.HotspotArea))
                {
                    this.AddItem(item, control);
                }
            }
        }
        public string ID { get { return this.id; } }

        public void ClearSelection()
        {
            if (this.selectedActivity != null)
                this.selectedActivity.ClearSelection();

            this.selectedActivity = null;
        }

        /// <summary>
        /// These are read from WebPartProperties once, when the type is first used. App startup
        /// must set the cell size before the first ProcessControl is built, and later changes are
        /// not picked up.
        /// </summary>
        private static double cellWidth = WebPartProperties.CellWidth;
        private static double cellHeight = WebPartProperties.CellHeight;
    }
}
