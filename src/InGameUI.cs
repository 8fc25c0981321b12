// The stage game's in-battle UI, which callers also name InGameUI.
global using InGameUI = PVEInGameUI;
