global using DataConfig;
