/*
 * Groups a protocol pet with its display name and table entry.
 */
using UnityEngine;

public class UI_TrainPetVO:IData
{
    public proto.Pet pet;
    public string petName;
    public PetVO tablevo;
}
