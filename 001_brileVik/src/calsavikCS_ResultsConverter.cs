/*
 * A Json.NET converter that reads polymorphic members, results, sections, parameters and details.
 * CanConvert claims six base types. ReadJson loads the whole object, uses its "JsonId" string to
 * choose a concrete class, and lets the serializer fill that class. WriteJson hands the value
 * straight back to the serializer.
 */
using solsaFen.Engineering_Simple;
using solsaFen.Matrix;
using solsaFen.Members;
using solsaFen.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
namespace solsaFen
{
	public class calsavikCS_ResultsConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
            //this returns true if we want to handle the type specifically ourselves.
            return (objectType == typeof(calsavikCS_Results) || 
                objectType == typeof(calsavikCS_MemberBase) ||
                objectType == typeof(calsavikCS_DesignBase) ||
                objectType == typeof(calsavikCS_Section) ||
                objectType == typeof(calsavikParametersBase) ||
                objectType == typeof(clsdetail));
        }

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
            // The whole object is loaded first so JsonId can be read wherever it appears before
            // the concrete type is chosen.
            var jObject = JObject.Load(reader);

            //The JSonId will be missing for all base class calls, assume base class
            if (jObject["JsonId"] == null)
            {
                // With no JsonId, the object is read as a plain member, whatever base type was
                // requested.
                return jObject.ToObject<solsaFen.Members.calsavikCS_Member>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_SimpleCalcResults")
            {
                return jObject.ToObject<calsavikCS_SimpleCalcResults>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_MatrixCollatedScenarioResults")
            {
                return jObject.ToObject<calsavikCS_MatrixCollatedScenarioResults>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_Member")
            {

                return jObject.ToObject<calsavikCS_Member>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_MemberCalculator")
            {
                return jObject.ToObject<calsavikCS_MemberCalculator>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_MatrixDesign")
            {
                return jObject.ToObject<calsavikCS_MatrixDesign>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_SimpleDesign")
            {
                return jObject.ToObject<calsavikCS_SimpleDesign>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_hyJOISTHoles")
            {
                return jObject.ToObject<calsavikCS_hyJOISTHoles>(serializer);

            }
            else if ((string)jObject["JsonId"] == "calsavikCS_SolidSection")
            {
                return jObject.ToObject<calsavikCS_SolidSection>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_IbeamSection")
            {
                return jObject.ToObject<calsavikCS_IbeamSection>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikCS_PlywoodSection")
            {
                return jObject.ToObject<calsavikCS_PlywoodSection>(serializer);
            }
            else if ((string)jObject["JsonId"] == "calsavikDesignITParameters")
            {
                return jObject.ToObject<calsavikDesignITParameters>(serializer);

            }
            else if ((string)jObject["JsonId"] == "calsavikMatrixParameters")
            {
                return jObject.ToObject<solsaFen.Matrix.calsavikMatrixParameters>(serializer);
            }
            else if ((string)jObject["JsonId"] == "clsDetailR10")
            {
                return jObject.ToObject<clsDetailR10>(serializer);
            }
            else if ((string)jObject["JsonId"] == "clsNotchingDetail")
            {
                // The stored id "clsNotchingDetail" differs from the class name, so both names
                // must stay as they are for existing JSON to load.
                return jObject.ToObject<clsDetailNotching>(serializer);
            }
            else if ((string)jObject["JsonId"] == "clsDetailR16")
            {
                return jObject.ToObject<clsDetailR16>(serializer);
            }
            else if ((string)jObject["JsonId"] == "clsDetailR25")
            {
                return jObject.ToObject<clsDetailR25>(serializer);
            }
            else if ((string)jObject["JsonId"] == "clsDetailR26")
            {
                return jObject.ToObject<clsDetailR26>(serializer);
            }
            else if ((string)jObject["JsonId"] == "clsDetailTieDownSolid")
            {
                return jObject.ToObject<clsDetailTieDownSolid>(serializer);
            }
            else if ((string)jObject["JsonId"] == "clsDetailTiedownIJoist")
            {
                return jObject.ToObject<clsDetailTiedownIJoist>(serializer);
            }
            else if ((string)jObject["JsonId"] == "clsDetailBracket")
            {
                return jObject.ToObject<clsDetailBracket>(serializer);
            }
            // An unrecognised JsonId yields null, not an exception, so the property is left empty.
            return null;
        }

        /// <summary>
        /// No JsonId is added here, so ReadJson can choose a subtype only if the written object
        /// already carries one.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
