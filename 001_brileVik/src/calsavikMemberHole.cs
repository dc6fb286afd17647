/*
 * Describes a hole in a member by shape, centre position, height or diameter, and width. From
 * those values it derives the left and right edges, a display position, the larger and smaller
 * dimension, and text descriptions. Shape decides which fields matter: circular holes hide the
 * width, while square and rectangular holes are placed by their left edge. The error message and
 * label strings default to empty.
 */
using Newtonsoft.Json;


namespace solsaFen
{
    public enum calsavikEnumHoleShape { HorizontallySlotted, VerticallySlotted, Circular, Square, Rectangular };
    public class calsavikMemberHole
    {
        private calsavikEnumHoleShape mHoleShape;
        private int mCentrePosition;
        private int mHeightDiameter;
        private int mWidth;




        public int Width
        {
            get
            {
                return this.mWidth;
            }
            set
            {
                this.mWidth = value;
            }
        }
        public int HeightDiameter
        {
            get
            {
                return this.mHeightDiameter;
            }
            set
            {
                this.mHeightDiameter = value;
            }
        }
        public int CentrePosition
        {
            get
            {
                return this.mCentrePosition;
            }
            set
            {
                this.mCentrePosition = value;
            }
        }
        public calsavikEnumHoleShape HoleShape
        {
            get
            {
                return this.mHoleShape;
            }
            set
            {
                this.mHoleShape = value;
            }
        }
        /// <summary>
        /// Square and rectangular holes are placed by their left edge and every other shape by its
        /// centre; for example, a 300 wide rectangle centred at 1000 displays at 850.
        /// </summary>
        public double DisplayPosition
        {
            get
            {
                if (((this.mHoleShape == calsavikEnumHoleShape.Square) | (this.mHoleShape == calsavikEnumHoleShape.Rectangular)))
                {
                    return this.StartPosition;
                }

                return this.CentrePosition;
            }
        }
        /// <summary>
        /// Width/2 is integer division done before the double conversion, so centre 100 and width
        /// 25 give 100 - 12 = 88.
        /// </summary>
        public double StartPosition
        {
            get
            {
                return this.mCentrePosition - this.mWidth/2;
            }

        }
        /// <summary>
        /// Mirrors StartPosition with the same integer halving, so centre 100 and width 25 give
        /// 112.
        /// </summary>
        public double RightPosition
        {
            get
            {
                return this.mCentrePosition + this.mWidth/2;
            }

        }
        // Data Error Message
        public string HoleErrorMessage { get; set; } = "";

        public string HoleLabel { get; set; } = "";
        public calsavikMemberHole()
        {
        }
        /// <summary>
        /// Width is set equal to the height or diameter, so a 60 mm circular hole at 500 spans 470
        /// to 530.
        /// </summary>
        public calsavikMemberHole(int CentrePosition, calsavikEnumHoleShape HoleShape, int HeightDiameter)
        {
            this.mCentrePosition = CentrePosition;
            this.mHoleShape = HoleShape;
            this.mHeightDiameter = HeightDiameter;
            this.mWidth = HeightDiameter;

        }
        public calsavikMemberHole(int CentrePosition, calsavikEnumHoleShape HoleShape, int HeightDiameter, int Width)
        {
            this.mCentrePosition = CentrePosition;
            this.mHoleShape = HoleShape;
            this.mHeightDiameter = HeightDiameter;
            this.mWidth = Width;
        }
        /// <summary>
        /// Copies the geometry and the label; HoleErrorMessage starts empty in the copy.
        /// </summary>
        public calsavikMemberHole(calsavikMemberHole OrigHole)
        {
            this.mCentrePosition = OrigHole.CentrePosition;
            this.mHoleShape = OrigHole.HoleShape;
            this.mHeightDiameter = OrigHole.HeightDiameter;
            this.mWidth = OrigHole.Width;
            this.HoleLabel = OrigHole.HoleLabel;
        }
        /// <summary>
        /// Builds a one-line description for each shape. Square holes report only the width,
        /// circular holes only the diameter, and any other enum value gives an empty string.
        /// </summary>
        public override string ToString()
        {
            switch (this.mHoleShape)
            {
                case calsavikEnumHoleShape.Circular:
                    return "Circular hole, " + this.HeightDiameter.ToString() + " mm diameter";

                case calsavikEnumHoleShape.Rectangular:
                    return "Rectangular hole, " + this.mHeightDiameter.ToString() + " mm high x " + this.mWidth.ToString() + " mm wide, centered on depth";

                case calsavikEnumHoleShape.Square:
                    return "Square hole, " + this.mWidth.ToString() + " mm, centered on depth";

                case calsavikEnumHoleShape.VerticallySlotted:
                    return "Vertically slotted hole, " + this.mHeightDiameter.ToString() + " mm high x " + this.mWidth.ToString() + " mm wide, centred on depth";

                case calsavikEnumHoleShape.HorizontallySlotted:
                    return "Horizontally slotted hole, " + this.mHeightDiameter.ToString() + " mm high x " + this.mWidth.ToString() + " mm wide, centred on depth";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Gives the shape name alone, without dimensions, in the same wording as ToString.
        /// </summary>
        public string HoleShapeToString
        {
            get
            {

                switch (this.mHoleShape)
                {
                    case calsavikEnumHoleShape.Circular:
                        return "Circular hole";

                    case calsavikEnumHoleShape.Rectangular:
                        return "Rectangular hole";

                    case calsavikEnumHoleShape.Square:
                        return "Square hole";

                    case calsavikEnumHoleShape.VerticallySlotted:
                        return "Vertically slotted hole";

                    case calsavikEnumHoleShape.HorizontallySlotted:
                        return "Horizontally slotted hole";
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// WidthVisible and WidthInvisible are always opposites, both keyed on the circular shape.
        /// </summary>
        [JsonIgnore]
        public bool WidthVisible
        {
            get
            {
                return this.HoleShape != calsavikEnumHoleShape.Circular;
            }

        }
        [JsonIgnore]
        public bool WidthInvisible
        {
            get
            {
                return this.HoleShape == calsavikEnumHoleShape.Circular;
            }

        }
        /// <summary>
        /// Only rectangular holes compare the two sizes; for example, 200 high and 300 wide gives
        /// 300. Every other shape, square and slotted included, returns HeightDiameter.
        /// </summary>
        [JsonIgnore]
        public int MaxDimension
        {
            get
            {
                if (this.HoleShape == calsavikEnumHoleShape.Rectangular)
                {
                    if (this.HeightDiameter > this.Width)
                    {
                        return this.HeightDiameter;
                    }
                    else
                    {
                        return this.Width;
                    }
                }
                else
                {
                    return this.HeightDiameter;
                }
            }

        }
        /// <summary>
        /// Counterpart of MaxDimension: the 200 by 300 rectangle gives 200, and non-rectangular
        /// shapes again return HeightDiameter.
        /// </summary>
        [JsonIgnore]
        public int MinDimension
        {
            get
            {
                if (this.HoleShape == calsavikEnumHoleShape.Rectangular)
                {
                    if (this.HeightDiameter < this.Width)
                    {
                        return this.HeightDiameter;
                    }
                    else
                    {
                        return this.Width;
                    }
                }
                else
                {
                    return this.HeightDiameter;
                }
            }

        }
    }
}
