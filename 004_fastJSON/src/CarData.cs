// CarData is the older name of CarSpec.
global using CarData = CarSpec;
