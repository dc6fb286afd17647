/*
 * A Json.NET converter for the web penetration case collection. An object token fills the existing
 * instance or a newly created one. An array token is skipped and replaced by an empty collection
 * with a new Image, and any other token throws. Writing produces nothing.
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
	public class calsavikCS_WebConverter : JsonConverter
	{

		public override bool CanConvert(Type objectType)
		{
			//this returns true if we want to handle the type specifically ourselves.
            return (objectType == typeof(calsavikCS_MemberCalculator.calsavikColl_WebPenetrationCase));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.StartObject)
			{
				// Reuses the instance the serializer already holds; otherwise it is built through
				// the contract's default creator.
				existingValue = existingValue ?? serializer.ContractResolver.ResolveContract(objectType).DefaultCreator();

                // populate other properties of an existing object
                serializer.Populate(reader, existingValue);

                return existingValue;
			}
			else if (reader.TokenType == JsonToken.StartArray)
			{
                var theObjColl = new calsavikCS_MemberCalculator.calsavikColl_WebPenetrationCase();
                theObjColl.Image = new calsavikCS_Image();
				// Skip consumes the whole array, leaving the reader after it, and the array's
				// contents are discarded.
				reader.Skip();
				return theObjColl;
			}

			throw new JsonSerializationException();
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
		}

    }
}
