/*
 * Records a cantilever's length, position, rigidity and capacity ratios, a reinforcement count and
 * an optional outrigger, with flags for whether an outrigger or reinforcement is present.
 * Write-only alias setters feed stored properties that JSON writes under short keys, and Clone
 * gives the copy its own outrigger.
 */
using Newtonsoft.Json;

namespace solsaFen
{
    public class calsavikCantilever
    {
        /// <summary>
        /// Write-only, so serialization emits only the RR value, while input under this longer name
        /// still lands in Rigidity_Ratio.
        /// </summary>
        public double RigidityRatio { set { this.Rigidity_Ratio = value; } }
        [JsonProperty(propertyName: "RR")]
        public double Rigidity_Ratio { get; set; }

        public double CapacityRatio { set { this.Capacity_Ratio = value; } }
        [JsonProperty(propertyName: "CR")]
        public double Capacity_Ratio { get; set; }

        public int Length { get; set; }
        public int Position { set { this.Pos = value; } }

        [JsonProperty(propertyName: "P")]
        public int Pos { get; set; }

        // When an outrigger is attached this will be a member
        public calsavikOutrigger Outrigger { get; set; }

        public int ReinforcementCntr { set { this.ReinforcementCounter = value; } }
        [JsonProperty(propertyName: "RC")]
        public int ReinforcementCounter { get; set; }

        [JsonIgnore]
        public string PrettyObjectName
        {
            get
            {
                return "Cantilever";
            }
        }
        [JsonIgnore]
        public bool HasOutrigger
        {
            get
            {
                return this.Outrigger != null;
            }
        }
        /// <summary>
        /// True only for a count above zero, so a zero or negative count means no reinforcement.
        /// </summary>
        [JsonIgnore]
        public bool HasReinforcement
        {
            get
            {
                return this.ReinforcementCounter > 0;
            }
        }

        public calsavikCantilever(int inLength)
        {
            this.Length = inLength;
        }
        public calsavikCantilever(int inPosition, int inLength)
        {
            this.Length = inLength;
            this.Pos = inPosition;
        }

        public calsavikCantilever()
        {
        }

        public calsavikCantilever Clone()
        {
            calsavikCantilever newObject = (calsavikCantilever)this.MemberwiseClone();

            // MemberwiseClone copies the outrigger reference, so it is replaced with a clone when
            // present; a null outrigger stays null.
            if (this.Outrigger != null)
            {
                newObject.Outrigger = this.Outrigger.Clone();
            }

            return newObject;
        }
    }
}
