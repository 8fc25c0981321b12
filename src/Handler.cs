// WORLD_EVENT_TYPE is declared in namespace Handler (ZALRANEX_Define.cs); most code names it unqualified.
global using WORLD_EVENT_TYPE = Handler.WORLD_EVENT_TYPE;
