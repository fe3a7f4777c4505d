/*
 * Plain holder of string properties describing an item; every value, ActualCost included, is kept
 * as text with no parsing or checking.
 */
using System;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    public class Details
    {
        public string Title { get; set; }
        public string Type { get; set; }//i.e. Project type
        public string Phases { get; set; }
        public string Location { get; set; }
        public string ProjectType { get; set; }//i.e. Category
        public string ProjectManager { get; set; }
        public string ActualCost { get; set; } 
    }
}
