using System;
using Common;
#if UNITY
using UnityEngine;
#else
using UnityCore;
#endif

namespace MiteVia
{
	[Serializable]
	public class ActivityData:IData
	{
        public void ToLocalTime()
        {

        }
	}


}
