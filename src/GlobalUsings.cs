global using SSGPlayerType = ZALRANEXPlayerType;
global using SSGGameMode = ZALRANEXGameMode;
global using SSGNetworkGamePlayType = ZALRANEXNetworkGamePlayType;
global using SSGPacketCatagory = ZALRANEXPacketCatagory;
global using SSGPacketAPI = ZALRANEXPacketAPI;
global using SSGEffectType = ZALRANEXEffectType;
