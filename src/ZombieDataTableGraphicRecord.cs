/*
 * Holds one zombie's graphic and movement values as read from a CSV row, and picks a move speed
 * from its range on request.
 */
using UnityEngine;

public class ZombieDataTableGraphicRecord
{
    public enum Gender { Female = 0, Male }

    // Public unique properties retrieved by csv elements from when Preload Start
    public int identifier { get; private set; }
    public string prefabName { get; private set; }
    public Gender gender { get; private set; }
    public string iconName { get; private set; }
    public float moveSpeedMin { get; private set; }
    public float moveSpeedMax { get; private set; }
    public float knockBackCoefficient { get; private set; }

    // Public constructor of record class, which should be accessed from DataTable class only

    public ZombieDataTableGraphicRecord(int _identifier,
                                        string _prefabName,
                                        int _gender,
                                        string _iconName,
                                        float _moveSpeedMin,
                                        float _moveSpeedMax,
                                        float _knockBackCoefficient)
    {
        identifier = _identifier;
        prefabName = _prefabName;
        // The integer is cast without a check: 0 is Female, 1 is Male, and other values give an
        // unnamed Gender value.
        gender = (Gender)_gender;
        iconName = _iconName;
        moveSpeedMin = _moveSpeedMin;
        moveSpeedMax = _moveSpeedMax;
        knockBackCoefficient = _knockBackCoefficient;
    }

    // specific public functions
    public float RandomSpeed()
    {
        // Unity's float Random.Range can return either bound, so the result lies in [moveSpeedMin,
        // moveSpeedMax].
        return Random.Range(moveSpeedMin, moveSpeedMax);
    }

    public void Log()
    {
    }
}
