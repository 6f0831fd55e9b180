// the values are saved in the preferences and read back as numbers
public enum GameMode { Crash = 0, LongRun = 1, HotPursuit = 2 }

public enum MenuState { Menu, ModeSelection, CarSelection, Settings }

public enum SoundToggle { Off = 0, On = 1 }

public enum MusicToggle { Off = 0, On = 1 }

public enum ControlType { DeviceTilt = 0, TouchScreen = 1 }

public enum Music { Game }

// the order of the sound effects in SoundController's sounds
public enum SoundFX { Click, Buy, BulletHit, RadioEnd, Engine }

public enum GameState { Starting, Playing, Paused, End, ScoreScreen }
