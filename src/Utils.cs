/*
 * Static helpers that seed and draw from Unity's shared random generator, plus overloads that set
 * every element of a 1D or 2D array to one value.
 */
using System;
using UnityEngine;

public class Utils : MonoBehaviour {
	
	public static void RandomInit()
    {
		// Ticks is a long, and the cast keeps only its low 32 bits, so the seed may come out
		// negative.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
    }
	
	public static int getRandomInt(int _min, int _max){
		// Integer Range excludes _max: getRandomInt(0,100) < 20 holds for 20 of the 100 possible
		// values.
		return UnityEngine.Random.Range(_min,_max);
	}
	
	public static float getRandomFloat(float _min, float _max){
		// Float Range includes both ends.
		return UnityEngine.Random.Range(_min,_max);
	}
	
	
	public static void array_Init(int[] _array, int init_value){
         for (int loopCount = 0; loopCount < _array.Length; loopCount++)
         {
            _array[loopCount] = init_value;
         }
	}
	
	public static void array_Init(long[] _array, long init_value){
         for (int loopCount = 0; loopCount < _array.Length; loopCount++)
         {
            _array[loopCount] = init_value;
         }
	}
	
	public static void array_Init(int[,] _array, int init_value){
         // GetLength(0) gives the number of rows and GetLength(1) the number of columns, so every
         // cell is written. If either dimension is empty, nothing is written.
         for (int loopRow = 0; loopRow < _array.GetLength(0); loopRow++)
         {
             for (int loopCol = 0; loopCol < _array.GetLength(1); loopCol++)
             {
                 _array[loopRow,loopCol] = init_value;
             }
         }
	}
	
	public static void array_Init(byte[,] _array, byte init_value){
         for (int loopRow = 0; loopRow < _array.GetLength(0); loopRow++)
         {
             for (int loopCol = 0; loopCol < _array.GetLength(1); loopCol++)
             {
                 _array[loopRow,loopCol] = init_value;
             }
         }
	}
	
	public static void array_Init(long[,] _array, long init_value){
         for (int loopRow = 0; loopRow < _array.GetLength(0); loopRow++)
         {
             for (int loopCol = 0; loopCol < _array.GetLength(1); loopCol++)
             {
                 _array[loopRow,loopCol] = init_value;
             }
         }
	}
	
}
