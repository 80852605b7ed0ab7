/*
 * Awake stores the most recently created instance in Instance; Pandas collects panda marks.
 */
using System.Collections.Generic;
using UnityEngine;

public class creatorBall : MonoBehaviour {

    public static creatorBall Instance;
    public List<PandaAnimation> Pandas = new List<PandaAnimation>();

    void Awake () {
        Instance = this;
    }
}
