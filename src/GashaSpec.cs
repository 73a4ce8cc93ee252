/*
 * Eight gacha rarity weights in percent, indexed by GashaSpecType, with a weighted random pick.
 */
using UnityEngine;

[System.Serializable]
public class GashaSpec
{
	public float[] value = new float[ 8 ];

	public GashaSpec()
	{
		// Defaults put all weight on NORMAL, so GetSpecType returns NORMAL until other weights are
		// set.
		value[ (int)GashaSpecType.NORMAL   ]	= 100.0f;
		value[ (int)GashaSpecType.RARE     ]	= 0.0f;
		value[ (int)GashaSpecType.SPECIALER]	= 0.0f;
		value[ (int)GashaSpecType.GOD      ]	= 0.0f;
		value[ (int)GashaSpecType.HERO     ]	= 0.0f;
		value[ (int)GashaSpecType.VERYRARE ]	= 0.0f;
		value[ (int)GashaSpecType.SENIOR   ]	= 0.0f;
		value[ (int)GashaSpecType.HYPERRARE]	= 0.0f;
	}

	public GashaSpec( float a, float b, float c, float d, float e, float f, float g, float h )
	{
		value[ (int)GashaSpecType.NORMAL   ]	= a;
		value[ (int)GashaSpecType.RARE     ]	= b;
		value[ (int)GashaSpecType.SPECIALER]	= c;
		value[ (int)GashaSpecType.GOD      ]	= d;
		value[ (int)GashaSpecType.HERO     ]	= e;
		value[ (int)GashaSpecType.VERYRARE ]	= f;
		value[ (int)GashaSpecType.SENIOR   ]	= g;
		value[ (int)GashaSpecType.HYPERRARE]	= h;
	}

	public GashaSpecType GetSpecType()
	{
		// Draws a value from 0 to 100 and subtracts weights from the highest index down, returning
		// the first index that drives it below zero; zero weights are skipped. With value[7] 10
		// and value[0] 90, a draw of 95 goes 95 - 10 = 85, then 85 - 90 = -5 and returns index 0;
		// a draw of 5 returns 7.
		float choose = Random.value * 100;

		int foundLast = 0;
		for( int i = value.Length - 1; 0 <= i; -- i )
		{
			if( value[ i ] <= 0 ) continue;

			foundLast = i;

			choose = choose - value[ i ];

			if( 0 <= choose ) continue;

			return (GashaSpecType)i;
		}

		// Reached when the weights total no more than the draw; gives the lowest index with a
		// positive weight, or 0 when none is positive.
		return (GashaSpecType)foundLast;
	}

	public float All()
	{
		return value[((int)GashaSpecType.NORMAL   )]	
			 + value[((int)GashaSpecType.RARE     )]	
			 + value[((int)GashaSpecType.SPECIALER)]	
			 + value[((int)GashaSpecType.GOD      )]	
			 + value[((int)GashaSpecType.HERO     )]	
			 + value[((int)GashaSpecType.VERYRARE )]	
			 + value[((int)GashaSpecType.SENIOR   )]	
			 + value[((int)GashaSpecType.HYPERRARE)]	
			 ;
	}

	// deep copy method.
	public GashaSpec Clone()
	{
		GashaSpec clone = (GashaSpec)this.MemberwiseClone();
		clone.value = (float[])this.value.Clone();
		return clone;
	}
}
