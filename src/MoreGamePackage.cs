/*
 * Holds one promoted game's store IDs, image address and background texture.
 */
using UnityEngine;

public class MoreGamePackage
{
    public string        aosPackage;
    public string        iosAppID;
    public string        imageURL;
    public Texture2D     itemBGTexture;
}
