// The code names some native types by their native name; they are the wrapper's types of the same values.
global using EC_PTS_STATE = EcMasterDotNet.DN_EC_PTS_STATE;
