using System.Xml.Linq;

namespace VALLEMEX.WebParts.TaskDashboardModel
{
    /// <summary>A task under the name of its group (groupColumn).</summary>
    public class groupCategory
    {
        public string groupName;
        public XElement groupChild;
    }

    /// <summary>One completed task's figure for the overrun chart: days past its due date.</summary>
    public class avgOverrun
    {
        public double value;
    }
}
