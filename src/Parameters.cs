using UnityEngine;

//values the scripts share during a run
public class Parameters {

	public class Variables {
		public static int coins;
		public static int CollectedCircles;
		public static int TotalCircles;
		public static int BackFlipCount;
		public static int PlayerHealth;
		public static int Loading;
		public static bool IsReady;
		public static bool isGameSlow;
		//the level's sound switch: the saved sound setting (1 on)
		public static bool Sound {
			get { return PlayerPrefs.GetInt("sound")==1; }
		}
	}

	public class Constants {
		//the level's time in seconds, set by GameManager per level
		public static float TimeLimit = 60f;
	}
}
