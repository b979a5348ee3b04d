/*
 * Registers a save type for ES3Prefab that writes nothing and reads back null. Each construction
 * stores the new object in the static Instance.
 */
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	public class ES3Type_ES3Prefab : ES3Type
	{
		public static ES3Type Instance = null;

		public ES3Type_ES3Prefab() : base(typeof(ES3Internal.ES3Prefab)){ Instance = this; }


		public override void Write(object obj, ES3Writer writer)
		{
		}

        public override object Read<T>(ES3Reader reader)
        {
           return null;
        }
	}
}
