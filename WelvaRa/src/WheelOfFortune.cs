/*
 * Auto-spinning prize wheel. While spins remain and 1.5 seconds have passed since the last result,
 * Update starts a spin of 3 to 8 seconds and decelerates the wheel. When the spin ends, it reads
 * the final angle, awards that sector's prize as points with a floating label, and consumes a
 * spin. Target calls AddSpin to grant more spins. The spins-left counter is redrawn every frame.
 */
using UnityEngine;
using System;

public class WheelOfFortune : MonoBehaviour
{
    public AudioClip WheelSpinAudio;
    public AudioClip WinSmallAudio;
    public AudioClip WinBigAudio;

    public GameObject PlusNumberPrefab;

    public int SpinsLeft = 3;
    public bool IsRotating = false;

    /// <summary>
    /// Seconds since the current spin began, compared against _timeToRotate, which starts at 0 so
    /// the wheel begins idle.
    /// </summary>
    private float _rotated = 0;
    private float _timeToRotate = 0;
    private float _lastSpinTime = 0;
    private Transform me;
    private Number number;
    private Manager manager;

    void Awake()
    {
        me = transform;
        number = GameObject.Find("UI Number Spins Left").GetComponent(typeof(Number)) as Number;
        manager = GameObject.Find("Manager").GetComponent(typeof(Manager)) as Manager;
    }

    void Update()
    {
        _rotated += Time.deltaTime;
        if (_rotated < _timeToRotate)
        {
            // Degrees per frame fall linearly from 15 to 0: in a 4-second spin, 1 second in gives
            // 11.25.
            float f = (_timeToRotate - _rotated) / _timeToRotate * 15f;
            me.Rotate(0, 0, f);
        }
        else
        {
            if (IsRotating)
            {
                // Shifted by 135 degrees and wrapped to 0–360 before bucketing.
                float angle = me.rotation.eulerAngles.z - 135;
                if (angle < 0) angle += 360;
                int sector = 0;

                for (int i = 0; i < 6; i++)
                {
                    // Each 60-degree band (min, max] maps to sector 6 - i: 65 degrees falls in
                    // band 1, sector 5, prize 25. An angle of exactly 0 matches no band and leaves
                    // sector 0, which pays nothing.
                    float min = 60 * i;
                    float max = 60 * (i + 1);

                    if (angle > min && angle <= max)
                    {
                        sector = 6 - i;
                    }
                }

                int prize = 0;
                switch (sector)
                {
                    case 1: prize = 3;
                        break;
                    case 2: prize = 5;
                        break;
                    case 3: prize = 10;
                        break;
                    case 4: prize = 3;
                        break;
                    case 5: prize = 25;
                        break;
                    case 6: prize = 50;
                        break;
                }

                if (GameContext.IsVoicesEnabled)
                {
                    // Only prizes of 25 and 50 get the big-win sound.
                    if (prize > 10)
                    {
                        audio.PlayOneShot(WinBigAudio);
                    }
                    else
                    {
                        audio.PlayOneShot(WinSmallAudio);
                    }
                }
                
                Vector3 position = me.position + new Vector3(-0.5f, -0.8f, 2f);
                GameObject g = (GameObject)Instantiate(PlusNumberPrefab, position, Quaternion.identity);
                ((PlusNumber)g.GetComponent(typeof(PlusNumber))).DisplayNumber = "+" + prize.ToString();
                manager.AddPoints(prize);
                SpinsLeft--;

                // fixedTime stamps the result so the next automatic spin waits 1.5 seconds.
                _lastSpinTime = Time.fixedTime;
                IsRotating = false;
            }
            else
            {
                if (SpinsLeft > 0)
                {
                    if (Time.fixedTime - _lastSpinTime > 1.5f)
                    {
                        Spin();
                    }
                }
            }
        }

        // Shows empty text once no spins remain.
        number.DisplayNumber = SpinsLeft > 0 ? SpinsLeft.ToString() : string.Empty;
    }

    private void Spin()
    {
        if (GameContext.IsVoicesEnabled)
        {
            audio.PlayOneShot(WheelSpinAudio);
        }

        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        // 3 plus up to 5 seconds.
        _timeToRotate = 3 + UnityEngine.Random.value * 5;
        _rotated = 0;
        IsRotating = true;
    }

    /// <summary>
    /// A spin added during a spin is used by the automatic restart after the current one ends.
    /// </summary>
    public void AddSpin()
    {
        SpinsLeft++;
    }
}
