using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Game data.
/// </summary>
public class GameData
{
  /// <summary>
  /// Version Name.
  /// </summary>
  public const string VERSION_NAME = "version";
  /// <summary>
  /// Current Version.
  /// </summary>
  public const int CURRENT_VERSION = 5;

  /// <summary>
  /// Statistics Name.
  /// </summary>
  public const string STATISTICS_NAME = "statistics_";
  /// <summary>
  /// Statistics default value.
  /// </summary>
  public const int STATISTICS_DEFAULT_VALUE = 0;
  /// <summary>
  /// Statistics null value.
  /// </summary>
  public const int STATISTICS_NULL_VALUE = -1;
  /// <summary>
  /// Statistics type count.
  /// </summary>
  public const int STATISTICS_TYPE_COUNT = 5;
  /// <summary>
  /// Statistics The total.
  /// </summary>
  public static float[] statistics = new float[STATISTICS_TYPE_COUNT];

  /// <summary>
  /// Achievement Name.
  /// </summary>
  public const string ACHIVEMENT_NAME = "achivments_";
  /// <summary>
  /// Achievement Default Value.
  /// </summary>
  public const int ACHIVEMENT_DEFAULT_VALUE = 0;
  /// <summary>
  /// Achievement null value.
  /// </summary>
  public const bool ACHIVEMENT_NULL_VALUE = false;
  /// <summary>
  /// Achievement type count.
  /// </summary>
  public const int ACHIVEMENT_TYPE_COUNT = 40;
  /// <summary>
  /// Achievements The total.
  /// </summary>
  public static bool[] achivements = new bool[ACHIVEMENT_TYPE_COUNT];
    
  /// <summary>
  /// Scene Score Count.
  /// </summary>
  public const int SCENE_SCORE_COUNT = 10;
  /// <summary>
  /// Scene Score Defualt Value.
  /// </summary>
  public const int SCENE_SCORE_DEFUALT_VALUE = 0;
  /// <summary>
  /// Scene Scores Name.
  /// </summary>
  public const string SCENE_SCORE_NAME = "score_";
  /// <summary>
  /// Scene Score Car Name.
  /// </summary>
  public const string SCENE_SCORE_CAR_NAME = "score_car_";
  /// <summary>
  /// Scene Score Car default value.
  /// </summary>
  public const int SCENE_SCORE_CAR_DEFUALT_VALUE = 0;
  /// <summary>
  /// The scores.
  /// </summary>
  public static int[] scores = new int[SCENE_SCORE_COUNT];
  /// <summary>
  /// The cars score.
  /// </summary>
  public static int[] carsScore = new int[SCENE_SCORE_COUNT];

  /// <summary>
  /// Sound Name.
  /// </summary>
  public const string SOUND_NAME = "game_sound";
  /// <summary>
  /// Sound Defualt Value.
  /// </summary>
  public const int SOUND_DEFAULT_VALUE = 1;
  /// <summary>
  /// Song Name.
  /// </summary>
  public const string MUSIC_NAME = "game_music";
  /// <summary>
  /// Song Defualt Value.
  /// </summary>
  public const int MUSIC_DEFAULT_VALUE = 1;
  /// <summary>
  /// Control Name.
  /// </summary>
  public const string CONTROL_NAME = "game_control";
  /// <summary>
  /// Control Defualt Value.
  /// </summary>
  public const int CONTROL_DEFAULT_VALUE = 1;
  /// <summary>
  /// Hand Name.
  /// </summary>
  public const string HAND_NAME = "game_hand";
  /// <summary>
  /// Hand Defualt Value.
  /// </summary>
  public const int HAND_DEFAULT_VALUE = 1;
  /// <summary>
  /// First Start Game.
  /// </summary>
  public const string FIRST_START_GAME = "first_in_game";
  /// <summary>
  /// First Start Game Defualt Value.
  /// </summary>
  public const int FIRST_START_GAME_DEFAULT_VALUE = 1;

  /// <summary>
  /// The is soundinging.
  /// </summary>
  public static bool isSounding = true;
  /// <summary>
  /// The is musiceing.
  /// </summary>
  public static bool isMusicing = true;
  /// <summary>
  /// The is control novice.
  /// </summary>
  public static bool isControlNovice = true;
  /// <summary>
  /// The is right hand.
  /// </summary>
  public static bool isRightHand = true;
  /// <summary>
  /// The is first start game.
  /// </summary>
  public static bool isFirstStartGame = true;

  /// <summary>
  /// Gold Amounts Name.
  /// </summary>
  public const string GOLD_AMOUNTS_NAME = "gold_amounts";
  /// <summary>
  /// Gold Amounts Default Value.
  /// </summary>
  public const int GOLD_AMOUNTS_DEFAULT_VALUE = 0;
  /// <summary>
  /// Item Name.
  /// </summary>
  public const string ITEM_NAME = "item_";
  /// <summary>
  /// Item default value.
  /// </summary>
  public const int ITEM_DEFAULT_VALUE = 0;
  /// <summary>
  /// Item type count.
  /// </summary>
  public const int ITEM_TYPE_COUNT = 4;
  /// <summary>
  /// Current Car Name.
  /// </summary>
  public const string CURRENT_CAR_NAME = "current_car";
  /// <summary>
  /// Current Car Default Value.
  /// </summary>
  public const int CURRENT_CAR_DEFAULT_VALUE = 0;
  /// <summary>
  /// Car lock Name.
  /// </summary>
  public const string CAR_LOCK_NAME = "car_lock_";
  /// <summary>
  /// Car Lock Default Value.
  /// </summary>
  public const int CAR_LOCK_DEFAULT_VALUE = 1;
  /// <summary>
  /// Car count.
  /// </summary>
  public const int CAR_COUNT = 7;

  /// <summary>
  /// The gold amounts.
  /// </summary>
  public static int goldAmounts = 0;
  /// <summary>
  /// The owned items.
  /// </summary>
  public static int[] ownedItems = new int[ITEM_TYPE_COUNT];
  /// <summary>
  /// The current car.
  /// </summary>
  public static int currentCar = 0;
  /// <summary>
  /// The car locks.
  /// </summary>
  public static bool[] carLocks = new bool[CAR_COUNT];

  /// <summary>
  /// First Show Fog
  /// </summary>
  public const string FIRST_SHOW_FOG = "first_show_fog";
  /// <summary>
  /// First Show Fog Default Value.
  /// </summary>
  public const int FIRST_SHOW_FOG_DEFAULT_VALUE = 1;

  /// <summary>
  /// The is first show fog.
  /// </summary>
  public static bool isFirstShowFog = true;

  /// <summary>
  /// The version.
  /// </summary>
  public static int version;

  /// <summary>
  /// The persistent data path file name.
  /// </summary>
  private static string persistentDataPathFileName = Application.persistentDataPath + "/PlayerPrefs1.txt";
  /// <summary>
  /// The persistent phone file name.
  /// </summary>
  private const string persistentPhoneFileName = "/data/data/com.alreno.speedracing/files/PlayerPrefs1.txt";
  /// <summary>
  /// The parameters seperator.
  /// </summary>
  private const string PARAMETERS_SEPERATOR = ";";
  /// <summary>
  /// The key value seperator.
  /// </summary>
  private const string KEY_VALUE_SEPERATOR = ":";

  /// <summary>
  /// Init this instance.
  /// </summary>
  public static void init()
  {
    // Refreshes every static field from PlayerPrefs1. Nothing is flushed here.
    readVersion();
    readStatistics();
    readAchivement();
    readScores();

    readMusic();
    readSound();
    readControl();
    readHand();
    readFirstInGame();
    readGoldAmounts();
    readOwnedItems();
    readCurrentCar();
    readCarLocks();
    readFirsShowFog();
    // Must run after readCarLocks, which would otherwise overwrite it, so car 0 is always unlocked
    // in memory. The write is persisted only by a later flush.
    unlockCar(0);
  }

  /// <summary>
  /// Save this instance.
  /// </summary>
  public static void saveData()
  {
    // Setters other than setFirstInGameToFalse and setFirsShowFogToFalse only stage values; this
    // flush persists them.
    PreviewLabs.PlayerPrefs1.Flush();
  }

  /// <summary>
  /// Saves all data.
  /// </summary>
  public static void saveAllData()
  {
    // Always stamps CURRENT_VERSION. Options and the first-start and fog flags are not rewritten
    // here, but any values their setters staged are persisted by the flush.
    saveVersion(CURRENT_VERSION);
    saveStatistics();
    saveAchivements();
    saveScores();
    saveGoldAmounts(goldAmounts);
    saveOwnedItems(ownedItems);
    saveCurrentCar(currentCar);
    saveCarLocks();
    PreviewLabs.PlayerPrefs1.Flush();
  }

  /// <summary>
  /// Clears the data.
  /// </summary>
  public static void clearData()
  {
    // DeleteAll wipes the options too, so the in-memory option values are written back and survive
    // the reset, while the first-start flag is forced back to 1.
    PreviewLabs.PlayerPrefs1.DeleteAll();
    saveMusic(isMusicing);
    saveSound(isSounding);
    saveControl(isControlNovice);
    saveHand(isRightHand);
    isFirstStartGame = true;
    PreviewLabs.PlayerPrefs1.SetInt(FIRST_START_GAME, 1);

    PreviewLabs.PlayerPrefs1.Flush();
    // Reloads from the emptied store, so most fields fall back to their defaults. Gold is re-read
    // through readGoldAmounts, which also consults the native copy, so it need not become 0.
    init();
  }

  /// <summary>
  /// Resets the options.
  /// </summary>
  public static void resetOptions()
  {
    // Defaults are written and flushed before re-reading, because the read methods take their
    // values from PlayerPrefs1.
    PreviewLabs.PlayerPrefs1.SetInt(SOUND_NAME, SOUND_DEFAULT_VALUE);
    PreviewLabs.PlayerPrefs1.SetInt(MUSIC_NAME, MUSIC_DEFAULT_VALUE);
    PreviewLabs.PlayerPrefs1.SetInt(CONTROL_NAME, CONTROL_DEFAULT_VALUE);
    PreviewLabs.PlayerPrefs1.SetInt(HAND_NAME, HAND_DEFAULT_VALUE);
    PreviewLabs.PlayerPrefs1.Flush();

    readMusic();
    readSound();
    readControl();
    readHand();
  }

  /// <summary>
  /// Reads the version.
  /// </summary>
  /// <returns>The version.</returns>
  public static int readVersion()
  {
    // A store without a version key reads as CURRENT_VERSION.
    return version = PreviewLabs.PlayerPrefs1.GetInt(VERSION_NAME, CURRENT_VERSION);
  }

  /// <summary>
  /// Saves the version.
  /// </summary>
  /// <param name="newVersion">New version.</param>
  public static void saveVersion(int newVersion)
  {
    version = newVersion;
    PreviewLabs.PlayerPrefs1.SetInt(VERSION_NAME, version);
  }
 
  /// <summary>
  /// Reads the statistics.
  /// </summary>
  /// <returns>The statistics.</returns>
  public static float[] readStatistics()
  {
    // Keys are the prefix plus the index, for example "statistics_3". Values are stored as int, so
    // the floats come back without a fraction.
    for (int a = 0; a < STATISTICS_TYPE_COUNT; ++a)
    {
      statistics[a] = PreviewLabs.PlayerPrefs1.GetInt(STATISTICS_NAME + a, STATISTICS_DEFAULT_VALUE);
    }

    return statistics;
  }
  /// <summary>
  /// Reads the statistics.
  /// </summary>
  /// <returns>The statistics.</returns>
  /// <param name="index">Index.</param>
  public static float readStatistics(int index)
  {
    // Indices at or above STATISTICS_TYPE_COUNT return STATISTICS_NULL_VALUE (-1) and leave the
    // array unchanged.
    if (index < STATISTICS_TYPE_COUNT)
    {
      return statistics[index] = PreviewLabs.PlayerPrefs1.GetInt(STATISTICS_NAME + index, STATISTICS_DEFAULT_VALUE);
    }
    else
    {
      return STATISTICS_NULL_VALUE;
    }
  }
  /// <summary>
  /// Sets the statistics.
  /// </summary>
  /// <param name="index">Index.</param>
  /// <param name="newStatistics">New statistics.</param>
  public static void setStatistics(int index, float newStatistics)
  {
    statistics[index] = newStatistics;
    // Only staged; saveData or saveAllData must flush it.
    saveStatistics(index);
  }
  /// <summary>
  /// Saves the statistics.
  /// </summary>
  /// <returns><c>true</c>, if statistics was saved, <c>false</c> otherwise.</returns>
  public static bool saveStatistics()
  {
    for (int a = 0; a < STATISTICS_TYPE_COUNT; ++a)
    {
      // The cast truncates toward zero, so 12.9 is stored as 12.
      PreviewLabs.PlayerPrefs1.SetInt(STATISTICS_NAME + a, (int)statistics[a]);
    }

    return true;
  }
  /// <summary>
  /// Saves the statistics.
  /// </summary>
  /// <returns><c>true</c>, if statistics was saved, <c>false</c> otherwise.</returns>
  /// <param name="index">Index.</param>
  public static bool saveStatistics(int index)
  {
    PreviewLabs.PlayerPrefs1.SetInt(STATISTICS_NAME + index, (int)statistics[index]);
    return true;
  }
    
  /// <summary>
  /// Reads the achivement.
  /// </summary>
  /// <returns>The achivement.</returns>
  public static bool[] readAchivement()
  {
    for (int a = 0; a < ACHIVEMENT_TYPE_COUNT; ++a)
    {
      // Stored as 1 or 0; any other stored value reads as false.
      achivements[a] = (PreviewLabs.PlayerPrefs1.GetInt(ACHIVEMENT_NAME + a, ACHIVEMENT_DEFAULT_VALUE) == 1);
    }

    return achivements;
  }

  /// <summary>
  /// Reads the achivement.
  /// </summary>
  /// <returns>The achivement.</returns>
  /// <param name="index">Index.</param>
  public static bool readAchivement(int index)
  {
    if (index < ACHIVEMENT_TYPE_COUNT)
    {
      return achivements[index] = (PreviewLabs.PlayerPrefs1.GetInt(ACHIVEMENT_NAME + index, ACHIVEMENT_DEFAULT_VALUE) == 1);
    }
    else
    {
      return ACHIVEMENT_NULL_VALUE;
    }
  }
  /// <summary>
  /// Obtains the achivement.
  /// </summary>
  /// <param name="index">Index.</param>
  public static void obtainAchievement(int index)
  {
    achivements[index] = true;
    saveAchivement(index);
  }
  /// <summary>
  /// Saves the achivement.
  /// </summary>
  /// <returns><c>true</c>, if achivement was saved, <c>false</c> otherwise.</returns>
  public static bool saveAchivements()
  {
    for (int a = 0; a < ACHIVEMENT_TYPE_COUNT; ++a)
    {
      PreviewLabs.PlayerPrefs1.SetInt(ACHIVEMENT_NAME + a, achivements[a] ? 1 : 0);
    }

    return true;
  }
  /// <summary>
  /// Saves the achivement.
  /// </summary>
  /// <returns><c>true</c>, if achivement was saved, <c>false</c> otherwise.</returns>
  /// <param name="index">Index.</param>
  public static bool saveAchivement(int index)
  {
    // Indices at or above ACHIVEMENT_TYPE_COUNT write nothing and return false.
    if (index < ACHIVEMENT_TYPE_COUNT)
    {
      PreviewLabs.PlayerPrefs1.SetInt(ACHIVEMENT_NAME + index, achivements[index] ? 1 : 0);
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// Reads the scores.
  /// </summary>
  /// <returns>The scores.</returns>
  public static int[] readScores()
  {
    // Slot 0 holds the top score, and carsScore[a] is the car for scores[a]. insertScore keeps
    // both arrays in step and in descending order.
    for(int a = 0; a < SCENE_SCORE_COUNT; ++a)
    {
      scores[a] = PreviewLabs.PlayerPrefs1.GetInt(SCENE_SCORE_NAME + a, SCENE_SCORE_DEFUALT_VALUE);
    }
    for(int a = 0; a < SCENE_SCORE_COUNT; ++a)
    {
      carsScore[a] = PreviewLabs.PlayerPrefs1.GetInt(SCENE_SCORE_CAR_NAME + a, SCENE_SCORE_CAR_DEFUALT_VALUE);
    }

    return scores;
  }

  /// <summary>
  /// Gets the top score.
  /// </summary>
  /// <returns>The top score.</returns>
  public static int getTopScore()
  {
    // Relies on the table being ordered from highest to lowest.
    return scores[0];
  }

  /// <summary>
  /// Inserts the score.
  /// </summary>
  /// <returns><c>true</c>, if score was inserted, <c>false</c> otherwise.</returns>
  /// <param name="score">Score.</param>
  public static bool insertScore(int score)
  {
    // Walks up from the bottom, moving each lower score and its car down one slot until it meets
    // one at least as large. The bottom entry drops out, and among equal scores the older one
    // stays above. Example: inserting 65 into 100, 90, …, 10 stops at 70, puts 65 in slot 4 and
    // pushes 10 out.
    int a = SCENE_SCORE_COUNT - 1;
    for(; a >= 0; --a)
    {
      if (scores[a] >= score)
      {
        break;
      }

      if (a != SCENE_SCORE_COUNT - 1)
      {
        scores[a + 1] = scores[a];
        carsScore[a + 1] = carsScore[a];
      }
    }

    // If even the bottom entry is at least score, a is still the last index and nothing changes. A
    // fresh table of SCENE_SCORE_DEFUALT_VALUE entries therefore rejects a score equal to that
    // default. Only memory changes here; saveScores and a flush persist it.
    if (a < SCENE_SCORE_COUNT - 1)
    {
      scores[a + 1] = score;
      // The entry is tagged with the car selected at call time.
      carsScore[a + 1] = currentCar;
      return true;
    }

    return false;
  }

  /// <summary>
  /// Replaces the score.
  /// </summary>
  /// <returns><c>true</c>, if score was replaced, <c>false</c> otherwise.</returns>
  /// <param name="newScore">New score.</param>
  /// <param name="oldScore">Old score.</param>
  public static bool replaceScore(int newScore, int oldScore)
  {
    int a = SCENE_SCORE_COUNT - 1;
    bool match = false;
    // The search runs upward from the bottom, so if the same score appears twice for the current
    // car, the lower entry is taken. Once matched, that slot counts as free: higher entries below
    // newScore shift down into it, and newScore lands just under the first entry at least as
    // large. Example: 100, 90, 80 (current car), 70 and smaller, with old 80 and new 95, gives
    // 100, 95, 90, 70.
    for(; a >= 0; --a)
    {
      if (!match)
      {
        // The bottom entry does not change during the search, so this can only hold on the first
        // pass. The a++ cancels the loop's --a, so the bottom slot is revisited in shift mode and
        // the call acts like insertScore.
        if (scores[SCENE_SCORE_COUNT - 1] >= oldScore)
        {
          match = true;
          a ++;
        }
        else if (scores[a] == oldScore && carsScore[a] == currentCar)
        {
          match = true;
        }
      }
      else
      {
        if (scores[a] >= newScore)
        {
          break;
        }

        // Entries move only from above the matched slot, so newScore ends at or above the old
        // score's position.
        if (a != SCENE_SCORE_COUNT - 1)
        {
          scores[a + 1] = scores[a];
          carsScore[a + 1] = carsScore[a];
        }
      }
    }
  
    if (match && a < SCENE_SCORE_COUNT - 1)
    {
      scores[a + 1] = newScore;
      carsScore[a + 1] = currentCar;
      return true;
    }
 
    return false;
  }

  /// <summary>
  /// Saves the scores.
  /// </summary>
  public static void saveScores()
  {
    for (int a = 0; a < SCENE_SCORE_COUNT; ++a)
    {
      PreviewLabs.PlayerPrefs1.SetInt(SCENE_SCORE_NAME + a, scores[a]);
    }

    for (int a = 0; a < SCENE_SCORE_COUNT; ++a)
    {
      PreviewLabs.PlayerPrefs1.SetInt(SCENE_SCORE_CAR_NAME + a, carsScore[a]);
    }
  }

  /// <summary>
  /// Reads the sound.
  /// </summary>
  /// <returns>The sound.</returns>
  public static bool readSound()
  {
    // Options are stored as 1 or 0 and default to 1 when absent.
    return isSounding = (PreviewLabs.PlayerPrefs1.GetInt(SOUND_NAME, SOUND_DEFAULT_VALUE) == 1);
  }

  /// <summary>
  /// Saves the sound.
  /// </summary>
  /// <returns>The sound.</returns>
  /// <param name="newSound">New sound.</param>
  public static bool saveSound(bool newSound)
  {
    isSounding = newSound;
    PreviewLabs.PlayerPrefs1.SetInt(SOUND_NAME, isSounding ? 1 : 0);
    return isSounding;
  }

  /// <summary>
  /// Reads the music.
  /// </summary>
  /// <returns>The music.</returns>
  public static bool readMusic()
  {
    return isMusicing = (PreviewLabs.PlayerPrefs1.GetInt(MUSIC_NAME, MUSIC_DEFAULT_VALUE) == 1);
  }

  /// <summary>
  /// Saves the music.
  /// </summary>
  /// <returns>The music.</returns>
  /// <param name="newMusic">New music.</param>
  public static bool saveMusic(bool newMusic)
  {
    isMusicing = newMusic;
    PreviewLabs.PlayerPrefs1.SetInt(MUSIC_NAME, isMusicing ? 1 : 0);
    return isMusicing;
  }

  /// <summary>
  /// Reads the control.
  /// </summary>
  /// <returns>The control.</returns>
  public static bool readControl()
  {
    return isControlNovice = (PreviewLabs.PlayerPrefs1.GetInt(CONTROL_NAME, CONTROL_DEFAULT_VALUE) == 1);
  }

  /// <summary>
  /// Saves the control.
  /// </summary>
  /// <returns>The control.</returns>
  /// <param name="newControl">New control.</param>
  public static bool saveControl(bool newControl)
  {
    isControlNovice = newControl;
    PreviewLabs.PlayerPrefs1.SetInt(CONTROL_NAME, isControlNovice ? 1 : 0);
    return isControlNovice;
  }

  /// <summary>
  /// Reads the hand.
  /// </summary>
  /// <returns>The hand.</returns>
  public static bool readHand()
  {
    return isRightHand = (PreviewLabs.PlayerPrefs1.GetInt(HAND_NAME, HAND_DEFAULT_VALUE) == 1);
  }

  /// <summary>
  /// Saves the hand.
  /// </summary>
  /// <returns>The hand.</returns>
  /// <param name="newHand">New hand.</param>
  public static bool saveHand(bool newHand)
  {
    isRightHand = newHand;
    PreviewLabs.PlayerPrefs1.SetInt(HAND_NAME, isRightHand ? 1 : 0);
    return isRightHand;
  }

  /// <summary>
  /// Reads the first start game.
  /// </summary>
  /// <returns>The first start game.</returns>
  public static bool readFirstInGame()
  {
    return isFirstStartGame = (PreviewLabs.PlayerPrefs1.GetInt(FIRST_START_GAME, FIRST_START_GAME_DEFAULT_VALUE) == 1);
  }

  /// <summary>
  /// Sets the first in game false.
  /// </summary>
  public static void setFirstInGameToFalse()
  {
    // Flushed at once, so the flag persists even without a later save.
    isFirstStartGame = false;
    PreviewLabs.PlayerPrefs1.SetInt(FIRST_START_GAME, 0);
    PreviewLabs.PlayerPrefs1.Flush();
  }

  /// <summary>
  /// De escape non seperators.
  /// </summary>
  /// <returns>The de escape non seperators.</returns>
  /// <param name="inputToDeEscape">Input to de escape.</param>
  private static string DeEscapeNonSeperators(string inputToDeEscape)
  {
    // Restores "\:" and "\;" to the bare separators once the spaced separators have been split on.
    inputToDeEscape = inputToDeEscape.Replace("\\:", KEY_VALUE_SEPERATOR);
    inputToDeEscape = inputToDeEscape.Replace("\\;", PARAMETERS_SEPERATOR);
    return inputToDeEscape;
  }
 
  /// <summary>
  /// Gets the gold amounts from file.
  /// </summary>
  /// <returns>The gold amounts from file.</returns>
  /// <param name="fileName">File name.</param>
  private static int getGoldAmountsFromFile(string fileName)
  {
    if (System.IO.File.Exists(fileName))
    {
      StreamReader strmRdr = new StreamReader(fileName);
      Hashtable loadedData = new Hashtable();
      // Only the first line is read. Entries are split on " ; ", and each entry on " : " into
      // name, value and type.
      string inputLine = strmRdr.ReadLine();
      strmRdr.Close();
      string[] sections = inputLine.Split(new string[] {" ; "}, System.StringSplitOptions.None);
      foreach(string parameterContent in sections)
      {
        string[] namval = parameterContent.Split(new string[] {" : "}, System.StringSplitOptions.None);
			
        // Names and values are unescaped only after splitting, so an escaped separator inside them
        // does not split the entry. Hashtable.Add throws if the same name appears twice.
        loadedData.Add(DeEscapeNonSeperators(namval[0]), PreviewLabs.PlayerPrefs1.GetTypeValue(namval[2], DeEscapeNonSeperators(namval[1])));
			
        // Parts beyond the type are ignored apart from this warning.
        if (namval.Length > 3)
        {
          Debug.LogWarning("PlayerPrefs::Deserialize() parameterContent has " + namval.Length + " elements");
        }
      }
			
      int goldAmountsTemp = 0;
      if (loadedData.ContainsKey(GOLD_AMOUNTS_NAME))
        goldAmountsTemp = ((int)loadedData[GOLD_AMOUNTS_NAME]);

      return goldAmountsTemp;
    }
    else
    {
      return 0;
    }
  }

  /// <summary>
  /// Reads the gold amounts.
  /// </summary>
  /// <returns>The gold amounts.</returns>
  public static int readGoldAmounts()
  {
    int tempGoldAmounts = 0;
    int tempGoldAmounts1 = 0;
    int tempGoldAmounts2 = 0;
    // Each file is read only when hasPathChecked returns false for its path. Otherwise its value
    // stays 0 and cannot raise the balance.
    if(!GameController.isDebugMode)  // not in Debug mode
    {
      // get the path scan status from java
      if(!GameController.currentActivity.Call<bool>("hasPathChecked", persistentPhoneFileName))
      {
        tempGoldAmounts = getGoldAmountsFromFile(persistentPhoneFileName);
      }
    }
		
    if(!GameController.isDebugMode)  // not in Debug mode
    {
      // get the path scan status from java
      if(!GameController.currentActivity.Call<bool>("hasPathChecked", persistentDataPathFileName))
      {
        tempGoldAmounts1 = PreviewLabs.PlayerPrefs1.GetInt(GOLD_AMOUNTS_NAME, GOLD_AMOUNTS_DEFAULT_VALUE);
      }
    }
    else
    {
      // In debug mode no path check or native call runs, so the result is simply the PlayerPrefs1
      // value.
      tempGoldAmounts1 = PreviewLabs.PlayerPrefs1.GetInt(GOLD_AMOUNTS_NAME, GOLD_AMOUNTS_DEFAULT_VALUE);
    }
		
    if(!GameController.isDebugMode)  // not in Debug mode
    {
      tempGoldAmounts2 = GameController.currentActivity.Call<int>("internalGetGoldAmounts");
    }
		
		
    // The larger of the phone-file and PlayerPrefs1 values wins. If the native copy is lower, it
    // is raised to that value, so the balance never drops below any source that was read. Example:
    // file 120, prefs 80 and native 100 give 120, and 120 is sent back to the native layer.
    int finalGoldInFile = (tempGoldAmounts1 > tempGoldAmounts) ? tempGoldAmounts1 : tempGoldAmounts;
		
    if(tempGoldAmounts2 < finalGoldInFile)
    {
      tempGoldAmounts2 = finalGoldInFile;
			
      if(!GameController.isDebugMode)  // not in Debug mode
      {
        // save the gold amounts to java
        GameController.currentActivity.Call("internalSaveGoldAmounts", tempGoldAmounts2);
      }
    }
			
    return goldAmounts = tempGoldAmounts2;
  }

  /// <summary>
  /// Saves the gold amounts.
  /// </summary>
  /// <returns>The gold amounts.</returns>
  /// <param name="newAmounts">New amounts.</param>
  public static int saveGoldAmounts(int newAmounts)
  {
    // Outside debug mode the balance goes only to the native layer and the PlayerPrefs1 key is
    // left untouched. Only debug mode writes the key.
    goldAmounts = newAmounts;
    if(!GameController.isDebugMode)  // not in Debug mode
    {
      // save the gold amounts to java
      GameController.currentActivity.Call("internalSaveGoldAmounts", goldAmounts);
    }
    else
    {
      PreviewLabs.PlayerPrefs1.SetInt(GOLD_AMOUNTS_NAME, goldAmounts);
    }

    return goldAmounts;
  }
 
  /// <summary>
  /// Reads the owned items.
  /// </summary>
  /// <returns>The owned items.</returns>
  public static int[] readOwnedItems()
  {
    for(int a = 0; a < ITEM_TYPE_COUNT; ++a)
    {
      ownedItems[a] = PreviewLabs.PlayerPrefs1.GetInt(ITEM_NAME + a, ITEM_DEFAULT_VALUE);
    }

    return ownedItems;
  }

  /// <summary>
  /// Saves the owned items.
  /// </summary>
  /// <returns>The owned items.</returns>
  /// <param name="newItems">New items.</param>
  public static int[] saveOwnedItems(int[] newItems)
  {
    // Keeps the caller's array rather than a copy. It must have at least ITEM_TYPE_COUNT elements.
    ownedItems = newItems;
    for(int a = 0; a < ITEM_TYPE_COUNT; ++a)
    {
      PreviewLabs.PlayerPrefs1.SetInt(ITEM_NAME + a, ownedItems[a]);
    }
    
    return ownedItems;
  }
  
  /// <summary>
  /// Reads the current car.
  /// </summary>
  /// <returns>The current car.</returns>
  public static int readCurrentCar()
  {
    return currentCar = PreviewLabs.PlayerPrefs1.GetInt(CURRENT_CAR_NAME, CURRENT_CAR_DEFAULT_VALUE);
  }

  /// <summary>
  /// Saves the current car.
  /// </summary>
  /// <returns>The current car.</returns>
  /// <param name="newCar">New car.</param>
  public static int saveCurrentCar(int newCar)
  {
    currentCar = newCar;
    PreviewLabs.PlayerPrefs1.SetInt(CURRENT_CAR_NAME, currentCar);
    return currentCar;
  }

  /// <summary>
  /// Reads the car locks.
  /// </summary>
  /// <returns>The car locks.</returns>
  public static bool[] readCarLocks()
  {
    for(int a = 0; a < CAR_COUNT; ++a)
    {
      // true means locked. With a default of 1, every car missing from the store starts locked.
      carLocks[a] = PreviewLabs.PlayerPrefs1.GetInt(CAR_LOCK_NAME + a, CAR_LOCK_DEFAULT_VALUE) == 1;
    }

    return carLocks;
  }

  /// <summary>
  /// Unlocks the car.
  /// </summary>
  /// <param name="index">Index.</param>
  public static void unlockCar(int index)
  {
    carLocks[index] = false;
    PreviewLabs.PlayerPrefs1.SetInt(CAR_LOCK_NAME + index, carLocks[index] ? 1 : 0);
  }

  /// <summary>
  /// Saves the car locks.
  /// </summary>
  public static void saveCarLocks()
  {
    for(int a = 0; a < CAR_COUNT; ++a)
    {
      PreviewLabs.PlayerPrefs1.SetInt(CAR_LOCK_NAME + a, carLocks[a] ? 1 : 0);
    }
  }

  /// <summary>
  /// Reads the firs show fog.
  /// </summary>
  /// <returns>The first show fog.</returns>
  public static bool readFirsShowFog()
  {
    return isFirstShowFog = (PreviewLabs.PlayerPrefs1.GetInt(FIRST_SHOW_FOG, FIRST_SHOW_FOG_DEFAULT_VALUE) == 1);
  }

  /// <summary>
  /// Sets the firs show fog to false.
  /// </summary>
  public static void setFirsShowFogToFalse()
  {
    // Flushed at once, like setFirstInGameToFalse.
    isFirstShowFog = false;
    PreviewLabs.PlayerPrefs1.SetInt(FIRST_SHOW_FOG, 0);
    PreviewLabs.PlayerPrefs1.Flush();
  }
}
