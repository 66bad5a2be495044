/*
 * Drives one spinning top in the arena, steered either by the player's drag or by an AI tactic,
 * and decides when it breaks. Init prepares it; after that a caller runs SpinnerUpdate to read the
 * pointer and SpinnerFixedUpdate to advance the rage timer and move the top, since neither has a
 * name Unity calls by itself. Collisions push the other top, mark this one as its killer, in crown
 * mode compare speed plus experience to pick a loser, and reset tactics through ChangeAIType.
 * Break turns a top into debris, updates the PlayersManager lists, and in battle royale leads into
 * the revive or end-of-match chain of CheckRevive, ShowReviveVideoCheck and PlayerDies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using MoreMountains.NiceVibrations;

public class Spinner : MonoBehaviour
{
    /// <summary>
    /// player reads pointer input in SpinnerUpdate and SpinnerFixedUpdate; AI is steered by AI3.
    /// </summary>
    public enum ControllerType
    {
        player,
        AI
    }
    
    /// <summary>
    /// Selects the branch in AI3 and the speed scale in Init; ChangeAIType swaps it at runtime
    /// while baseType keeps the starting choice.
    /// </summary>
    public enum AIType
    {
        aggresive,
        offansive,
        defansive,
        clumpsy,
        aggresive2,
        center
    }

    public string _name;
    public int rank;

    public bool inRageMode;
    /// <summary>
    /// Seconds of rage charge; SpinnerFixedUpdate fills rageTimer up to this before rage starts.
    /// </summary>
    private readonly float rageSec = 5f;
    public float rageTimer;

    public SpinnerProduct.SpinnerType spinnerType;
    public ControllerType controllerType;
    public AIType aiType;
    /// <summary>
    /// Starting tactic, fixed by Init; ChangeAIType and the rage switch compare against it to
    /// rescale speed.
    /// </summary>
    public AIType baseType;
    /// <summary>
    /// AI3 reads its position on every step, so it must be set before an AI top may move.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Last top that hit this one, set through ChangeKiller on collision; when this top later
    /// touches ground or leaves the out zone, that top gets the experience and kill, however long
    /// ago the hit was.
    /// </summary>
    public Spinner killer;
    public TextMesh nameHolder;
    /// <summary>
    /// Kills gained through UpdateExp; OnCollisionEnter lifts 0 to 1 so it always counts in the
    /// speed and force sums.
    /// </summary>
    public int experience;
    /// <summary>
    /// True once the pointer has moved past a small dead zone since the press; only then does the
    /// player steer.
    /// </summary>
    public bool touchBegan;
    public bool beginDragging;
    public bool canMove;
    public bool onTopOfTheHill;
    public Color playerColor;
    public TrailRenderer trail;

    public Vector2 beginVector;
    public Vector2 endVector;
    public Vector2 direction;

    public Rigidbody rb;
    public SphereCollider sphere;
    public Transform spinner;
    public SpinnerRoot spinnerRoot;


    /// <summary>
    /// Each entry is about 1.4 times the last (1, 1.4, 1.96, 2.744 ≈ 2.75, 3.8416 ≈ 3.85), the same
    /// step UpdateExp multiplies localScale by.
    /// </summary>
    public float[] playerSizes = new float[] { 1f, 1.4f, 1.96f, 2.75f, 3.85f };
    /// <summary>
    /// Each entry is about 1.1 times the last, the factor UpdateExp applies to the camera distance
    /// per experience point.
    /// </summary>
    public float[] cameraSizes = new float[] { 39.93f, 43.93f, 48.31f, 53.14f, 58.46f };

    public GameObject particleBurst;
    public GameObject particleFloor;
    public GameObject particleBody;
    public GameObject particleRage;
    public GameObject particleMenu;
    public GameObject particleSpin;

    public Transform crownRoot;
    public bool hasCrown;

    /// <summary>
    /// Relative collision speed a crown-mode hit must exceed before it can break a top; Init sets
    /// it from speedMultipier.
    /// </summary>
    public float threshold;
    public bool isBroken;

    public float speed;
    /// <summary>
    /// Speed after Init's tactic scaling; rage endings and tactic changes return to it.
    /// </summary>
    public float baseSpeed;
    [Range(0f,1f)]
    public float speedMultipier;

    public Vector3 startPosition;
    /// <summary>
    /// Impulse given to the other top on collision; UpdateExp grows it under physicsChange,
    /// otherwise each collision resets it to 8.
    /// </summary>
    float forceAmount = 8;

    private Spinner enemy;
    Vector2 offset;
    Vector3 targetVelocity;
    Vector3 toTarget;
    Vector3 spinnerOnPlane;
    Vector3 targetOnPlane;
    float distanceToTarget;
    Vector3 toTargetClamped;
    int playerIndex;
    int rerollIndex;
    Vector3 plusOneSpawnPosition;
    float multi;


    string sentString;
    ContactPoint contact;

    float m_speed;
    float e_speed;
    GameObject tempBurst;
    Vector3 vel;
    ContactPoint bounceContact;
    public Vector3 mouseDelta;
    /// <summary>
    /// Last roll from SettingsManager.GetRandomAITYPE, mapped to a tactic in ChangeAIType.
    /// </summary>
    int NextAITypeID = 0;
    /// <summary>
    /// Cached fire trail created on the first rage; later rages replay it instead of spawning
    /// another.
    /// </summary>
    RageParticle rageParticleSystem;
    Vector2 joyEndPos;

    public void Init(string Setname, ControllerType cType, AIType aType, Vector3 pos, Color matColor, bool move)
    {
        touchBegan = false;

        // Scales the configured speed in place, so calling Init twice on one top applies the
        // multiplier twice.
        speed *= speedMultipier;
        this.canMove = move;
        hasCrown = false;
        onTopOfTheHill = false;
        _name = Setname;
        controllerType = cType;
        aiType = aType;
        baseType = aType;
        nameHolder.text = _name;
        startPosition = pos;

        rageTimer = 0;


        // Takes the given colour only when the root allows recolouring; otherwise playerColor
        // keeps its current value for the root and trail set up below.
        if (spinnerRoot.colorChange)
        {
            playerColor = matColor;
        }

        if (controllerType==ControllerType.AI)
        {
            // AI break threshold: with speedMultipier 0.5 it is 14.625, just above the player's
            // 14.5 from the else branch.
            threshold = 29.25f * speedMultipier;

            // AIStart waits 3 seconds before StartForce, so rb, assigned near the end of Init, is
            // set before it is used.
            StartCoroutine(AIStart());
            // Crown mode aims every AI at the crown holder's body, or at the crown while it has no
            // owner; outside crown mode only clumpsy gets a target here, the top of the hill.
            if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown)
            {
                if (Crown.current.hasOwner)
                {
                    target = Crown.current.king.spinner;
                }
                else
                {
                    target = Crown.current.transform;
                }
            }
            else if (aiType == AIType.clumpsy)
            {
                target = Hill.current.top.transform;
            }


            // Scales speed per tactic: with speed 10 after the multiplier, aggresive and
            // aggresive2 draw between 6.5 and 7, defansive and clumpsy get 6.5, offansive and
            // center get 3.2.
            switch (aiType)
            {
                case AIType.aggresive:
                    speed = UnityEngine.Random.Range(speed * 0.65f, speed * 0.7f);
                    break;
                case AIType.offansive:
                    speed = speed * 0.32f;
                    break;
                case AIType.defansive:
                    speed = speed * 0.65f;
                    break;
                case AIType.clumpsy:
                    speed = speed * 0.65f;
                    break;
                case AIType.aggresive2:
                    speed = UnityEngine.Random.Range(speed * 0.65f, speed * 0.7f);
                    break;
                case AIType.center:
                    speed = speed * 0.32f;
                    break;
            }

            // Kept so ChangeAIType and the end of rage can return to the tactic's own speed.
            baseSpeed = speed;
        }
        else
        {
            threshold = 25 * 1.16f * speedMultipier;

            // The player's own name label is hidden; only AI tops show names.
            nameHolder.gameObject.GetComponent<MeshRenderer>().enabled = false;

            baseSpeed = speed;

            // Gameplay particles stay off and the menu particle on until StartForce swaps them.
            if (particleBody!=null)
            {
                particleBody.gameObject.SetActive(false);
            }
            if (particleFloor!=null)
            {
                particleFloor.gameObject.SetActive(false);
            }
            if (particleSpin!=null)
            {
                particleSpin.gameObject.SetActive(false);
            }
            if (particleMenu!=null)
            {
                particleMenu.gameObject.SetActive(true);
            }
        }

        rb = GetComponent<Rigidbody>();
        sphere = GetComponent<SphereCollider>();
        trail = GetComponent<TrailRenderer>();

        isBroken = false;

        spinnerRoot.Init(playerColor);

        // Trail colour is set through the material's _Color property, the same way SetColor does
        // it.
        trail.material.SetColor("_Color", playerColor);
    }

    public void PickATarget()
    {
        // aggresive2 hunts the current player while that top is unbroken, and falls back to a
        // random other entry once it breaks.
        if (aiType == AIType.aggresive2)
        {
            if (!Singleton<PlayersManager>.Instance.currentPlayer.gameObject.GetComponent<Spinner>().isBroken)
            {
                target = Singleton<PlayersManager>.Instance.currentPlayer.transform;
            }
            else
            {
                playerIndex = UnityEngine.Random.Range(0, Singleton<PlayersManager>.Instance.players.Count);
                target = Singleton<PlayersManager>.Instance.players[playerIndex].transform;
                // Re-rolls until the pick is not this top. If this top is the only entry in
                // players, the pick stays on this top.
                while (target == this.gameObject.transform && Singleton<PlayersManager>.Instance.players.Count > 1)
                {
                    rerollIndex = UnityEngine.Random.Range(0, Singleton<PlayersManager>.Instance.players.Count);
                    target = Singleton<PlayersManager>.Instance.players[rerollIndex].transform;
                }
            }
        }
        else if (aiType == AIType.center)
        {
            // center heads for the arena's crown position instead of another top.
            target = Arena.current.crownPosition;
        }
        else
        {
            // All other tactics pick a random entry of players, re-rolled the same way until it is
            // another top.
            playerIndex = UnityEngine.Random.Range(0, Singleton<PlayersManager>.Instance.players.Count);
            target = Singleton<PlayersManager>.Instance.players[playerIndex].transform;
            while (target == this.gameObject.transform && Singleton<PlayersManager>.Instance.players.Count > 1)
            {
                rerollIndex = UnityEngine.Random.Range(0, Singleton<PlayersManager>.Instance.players.Count);
                target = Singleton<PlayersManager>.Instance.players[rerollIndex].transform;
            }
        }
    }

    public void ChangeSpeed()
    {
        StartCoroutine(ChangeSpeedEnum());
    }

    IEnumerator ChangeSpeedEnum()
    {
        // Captures speed first and restores exactly that after 5 seconds, discarding any change
        // rage or ChangeAIType made in between. The boost is 2 × speedMultipier, so with
        // multiplier 1 speed 10 becomes 20, and with 0.5 it stays 10.
        float defaultSpeed = speed;
        speed = speed * 2* speedMultipier;
        yield return new WaitForSeconds(5.0f);
        speed = defaultSpeed;
    }

    public void SetColor(Color sColor)
    {
        // Recolours a live top the same way Init does: root parts and trail material.
        playerColor = sColor;
        spinnerRoot.Init(sColor);
        trail.material.SetColor("_Color", sColor);

    }

    IEnumerator SwitchCanMove()
    {
        if (gameObject.activeInHierarchy)
        {
            // Locks movement for 0.3 s after the start impulse, bounces and ramps, so the next
            // steps' steering, which sets velocity outright, does not replace the push.
            canMove = false;
            yield return new WaitForSeconds(0.3f);
            canMove = true;
        }
        yield return null;
    }

    IEnumerator SwitchCanMove3(float exp)
    {
        if (gameObject.activeInHierarchy)
        {
            // Lock of 0.3 s plus a term from the opponent's experience: OnCollisionEnter passes
            // enemy.experience / 20, so an opponent with 4 experience holds this top for 0.5 s.
            canMove = false;
            yield return new WaitForSeconds(0.3f+exp);
            canMove = true;
        }
        yield return null;
    }

    IEnumerator SwitchCanMove2()
    {
        if (gameObject.activeInHierarchy)
        {
            // Shorter lock of 0.1 s.
            canMove = false;
            yield return new WaitForSeconds(0.1f);
            canMove = true;
        }
        yield return null;
    }

    public void UpdateExp(int exp=1)
    {
        experience += exp;
        if (controllerType==ControllerType.player)
        {
            // Converts the top's world position to screen space so the "+N" text appears 100
            // pixels above it on the in-game canvas.
            plusOneSpawnPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, spinner.position);
            GameObject tempPlus = Instantiate(Singleton<GameManager>.Instance.plusOne, new Vector3(plusOneSpawnPosition.x, plusOneSpawnPosition.y + 100, plusOneSpawnPosition.z), Quaternion.identity, Singleton<MenuManager>.Instance.inGameCanvas.transform);
            tempPlus.GetComponent<Text>().text = "+" + exp;
        }
        // Under physicsChange every gain makes this top push harder (forceAmount × 1.3) and move
        // slower (speed and baseSpeed × 0.95).
        if (Singleton<SettingsManager>.Instance.physicsChange)
        {
            forceAmount *= 1.3f;
            speed *= 0.95f;
            baseSpeed *= 0.95f;
        }

        // Growth stops once one more 1.4 step would reach 5: from scale 1 it grows to 1.4, 1.96,
        // 2.744 and 3.8416, then 3.8416 × 1.4 ≈ 5.38 blocks further growth. The check uses a
        // single step even when exp is larger, so exp 2 at 2.744 still applies 1.96 and lands near
        // 5.38.
        if (transform.localScale.x*1.4f < 5)
        {
            transform.localScale *= Mathf.Pow(1.4f, exp);
            if (controllerType==ControllerType.player)
            {
                // Only the player's top moves the camera, widening its distance by a factor of 1.1
                // per experience point.
                Singleton<GameManager>.Instance.vCam.GetCinemachineComponent<CinemachineFramingTransposer>().m_CameraDistance *= Mathf.Pow(1.1f, exp);
            }
        }
    }


    public void SpinnerUpdate()
    {
        if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
        {
            if (controllerType == ControllerType.player)
            {
                if (Input.GetMouseButton(0))
                {
                    // The first frame of a press records the start point in world space and in
                    // viewport space; later frames compare against these.
                    if (!beginDragging)
                    {
                        // Uses the same z as endVector below, so the two world points are
                        // comparable.
                        beginVector = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -2505));
                        mouseDelta = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                        beginDragging = true;
                    }
                    else
                    {
                        if (beginDragging && !touchBegan)
                        {
                            // Steering starts only after the pointer moves more than 0.05 of the
                            // viewport from the press point; on a 1000-pixel-wide screen that is
                            // about 50 pixels sideways.
                            touchBegan = Mathf.Abs((Camera.main.ScreenToViewportPoint(Input.mousePosition) - mouseDelta).magnitude) > 0.05f;
                        }

                        endVector = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -2505));

                        if (Singleton<SettingsManager>.Instance.joystickOn)
                        {
                            // The joystick graphic appears once per drag, anchored at the press
                            // point.
                            if (!Singleton<MenuManager>.Instance.showJoy)
                            {
                                Singleton<MenuManager>.Instance.ShowJoyInGame(true);
                                Singleton<MenuManager>.Instance.joyHolder.transform.position = Camera.main.ViewportToScreenPoint(mouseDelta);

                            }
                        }
                       
                    }


                }
                else
                {
                    // Release clears both flags so the next press starts a new drag, and hides the
                    // joystick.
                    touchBegan = false;
                    beginDragging = false;

                    if (Singleton<MenuManager>.Instance.showJoy)
                    {
                        Singleton<MenuManager>.Instance.ShowJoyInGame(false);

                    }
                }
            }

        }
    }
    public void SpinnerFixedUpdate()
    {
        if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
        {
            if (Singleton<SettingsManager>.Instance.rageOn)
            {
                if (!inRageMode)
                {
                    // rageTimer grows by Time.deltaTime per call; rage starts on the first call
                    // after it passes rageSec.
                    if (rageTimer <= rageSec)
                    {
                        rageTimer += Time.deltaTime;

                        if (controllerType == ControllerType.player)
                        {
                            // The bar shows charge progress: 2.5 s of charge fills it halfway.
                            Singleton<MenuManager>.Instance.rageFiller.fillAmount = rageTimer / rageSec;
                        }
                    }
                    else
                    {
                        inRageMode = true;

                        // Rage multiplies the current speed by rageSpeed; ChangeAIType later
                        // restores baseSpeed.
                        speed *= Singleton<SettingsManager>.Instance.rageSpeed;

                        if (controllerType == ControllerType.player)
                        {
                            Singleton<GameManager>.Instance.RemoteHaptic();
                            Singleton<MenuManager>.Instance.rageFiller.fillAmount = 1f;
                            Singleton<MenuManager>.Instance.RageAnimationPlay();
                        }
                        else
                        {
                            // AI tops turn aggresive during rage; slow base tactics (offansive,
                            // center) get baseSpeed × 2 instead of the rage-scaled value, the same
                            // speed ChangeAIType gives them for that switch.
                            aiType = AIType.aggresive;
                            if (baseType == AIType.offansive || baseType == AIType.center)
                            {
                                speed = baseSpeed * 2;
                            }
                        }

                        // A burst effect is spawned on every rage, parented to the top.
                        GameObject tempObj = Instantiate(Singleton<PlayersManager>.Instance.rageNuke, spinner.position, Quaternion.identity, spinner);
                        RageParticle rp = tempObj.GetComponent<RageParticle>();
                        rp.Init(playerColor);

                        // The fire trail is created once and then only replayed, so repeated rages
                        // do not stack trail effects.
                        if (particleRage == null && rageParticleSystem == null)
                        {
                            GameObject rageFire = Instantiate(Singleton<PlayersManager>.Instance.rageFireTrail, spinner.position, Quaternion.identity, spinner);
                            particleRage = rageFire;

                            rageParticleSystem = rageFire.GetComponent<RageParticle>();
                            rageParticleSystem.Init(playerColor);

                        }
                        else
                        {
                            rageParticleSystem.mainParticle.Play();
                        }
                    }
                }
            }

            if (controllerType == ControllerType.player)
            {
                if (touchBegan == true)
                {
                    if (canMove)
                    {
                        // The drag offset is clamped to length 1 and then negated, so the top
                        // moves opposite to endVector − beginVector at up to 1.2 × speed.
                        offset = endVector - beginVector;
                        direction = Vector2.ClampMagnitude(offset, 1.0f);
                        if (Singleton<SettingsManager>.Instance.joystickOn)
                        {
                            joyEndPos = Camera.main.ViewportToScreenPoint(mouseDelta);
                            // The knob sits up to 55 pixels from the anchor, opposite to
                            // direction, with the same sign as the movement below.
                            Singleton<MenuManager>.Instance.joyMid.transform.position = new Vector2(joyEndPos.x - (direction.x * 55f), joyEndPos.y - (direction.y * 55f));
                        }
                        MoveSpinner(new Vector3(direction.x, 0, direction.y) * -1 * speed * 1.2f);
                    }
                }
                else
                {
                    if (canMove)
                    {
                        // Without a drag the horizontal velocity eases toward half its value: t is
                        // 0.5 × deltaTime, so at a 0.02 s step each call removes 0.5 % of
                        // horizontal speed and leaves the vertical part alone.
                        targetVelocity = new Vector3(rb.velocity.x / 2, rb.velocity.y, rb.velocity.z / 2);
                        rb.velocity = Vector3.Lerp(rb.velocity, targetVelocity, 0.5f * Time.deltaTime);
                    }
                }
            }
            else if (controllerType == ControllerType.AI && canMove)
            {
                // AI tops steer only through AI3 and only while canMove is set.
                AI3();
            }




        }
    }
    
    void AI3()
    {
        if (aiType == AIType.defansive)
        {
            toTarget = target.position + spinner.position;
        }
        else
        {
            toTarget = target.position - spinner.position;
        }
        // Distance ignores height, so a top above or below its target still measures the flat gap.
        spinnerOnPlane = new Vector3(spinner.position.x, 0, spinner.position.z);
        targetOnPlane = new Vector3(target.transform.position.x, 0, target.transform.position.z);
        distanceToTarget = Vector3.Distance(spinnerOnPlane, targetOnPlane);
        // Clamping the raw vector keeps its length at most 1; its y part is then dropped, so the
        // horizontal push can be shorter than 1 when heights differ.
        toTargetClamped = Vector3.ClampMagnitude(toTarget, 1f);

        switch (aiType)
        {
            // MoveAI builds speed gradually while MoveSpinner sets velocity outright; aggresive
            // accelerates from afar and switches to a direct 1.5 × speed charge within 20 units.
            case AIType.aggresive:
                if (distanceToTarget > 20f)
                {
                    MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 1.25f);
                }
                else
                {
                    MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 1.5f);
                }
                break;
            case AIType.offansive:
                // offansive slows when close: 1.25 × speed beyond 10 units, 0.75 × within.
                multi = 0;
                if (distanceToTarget > 10f)
                {
                    multi = 1.25f;
                }
                else
                {
                    multi = 0.75f;
                }

                MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * multi);
                break;
            case AIType.defansive:
                MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 1.25f);
                break;
            case AIType.aggresive2:
                if (distanceToTarget > 20f)
                {
                    MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 1.25f);
                }
                else
                {
                    MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 1.5f);
                }
                break;
            case AIType.center:
                // center charges at 2.5 × speed only in the ring from 8 up to 11 units, and
                // accelerates gently at 0.5 × both nearer and farther.
                if (distanceToTarget < 11f && distanceToTarget >= 8f)
                {
                    MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 2.5f);
                }
                else if (distanceToTarget >= 11f)
                {
                    MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 0.5f);
                }
                else if (distanceToTarget < 8f)
                {
                    MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 0.5f);
                }

                break;
            // clumpsy gets no steering here, so it moves only as physics carries it.
            case AIType.clumpsy:
                break;
        }
    }


    /// <summary>
    /// Alternative steering with the same target setup as AI3: aggresive sets velocity at 2.5 ×
    /// speedMultipier × speed beyond 30 units, 2.25 × within 10 and plain speed between, while
    /// clumpsy works around the hill top.
    /// </summary>
    void AI2()
    {
        if (aiType == AIType.defansive)
        {
            toTarget = target.position + spinner.position;
        }
        else
        {
            toTarget = target.position - spinner.position;
        }
        spinnerOnPlane = new Vector3(spinner.position.x, 0, spinner.position.z);
        targetOnPlane = new Vector3(target.transform.position.x, 0, target.transform.position.z);
        distanceToTarget = Vector3.Distance(spinnerOnPlane, targetOnPlane);
        toTargetClamped = Vector3.ClampMagnitude(toTarget, 1f);
        if (aiType == AIType.aggresive)
        {
            if (distanceToTarget > 30)
            {
                MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * (2.5f * speedMultipier));
            }
            else if (distanceToTarget < 10)
            {
                MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * (2.25f * speedMultipier));
            }
            else
            {
                MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed);
            }
        }
        else if (aiType == AIType.clumpsy)
        {
            // A clumpsy top not yet on the hill re-aims at the hill top every step in Normal mode.
            if (!onTopOfTheHill)
            {
                if(distanceToTarget > 3f)
                {
                    if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Normal)
                    {
                        target = Hill.current.top.transform;
                        MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed);
                    }
                    else
                    {
                        MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * (1 * speedMultipier));
                    }
                }
                else
                {
                    MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * (1 * speedMultipier));
                }
            }
            else
            {
                // On the hill, a clumpsy top that is not first in onTopSpinners chases the first
                // one at 2.5 × speed.
                if (Hill.current.onTopSpinners.Count > 0 && Hill.current.onTopSpinners[0] != this)
                {
                    target = Hill.current.onTopSpinners[0].transform;
                    MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 2.5f);
                }
                else if (Hill.current.onTopSpinners.Count == 0 || Hill.current.onTopSpinners == null)
                {
                    target = Hill.current.top.transform;
                    if (distanceToTarget > 0.75f)
                    {
                        MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 2f);
                    }
                    else
                    {
                        MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 3f);
                    }
                }
                else
                {
                    if (Hill.current.onTopSpinners.Count > 0 && Hill.current.onTopSpinners[0] == this)
                    {
                        // The top first in the list brakes toward standing still while keeping its
                        // vertical speed.
                        targetVelocity = new Vector3(0, rb.velocity.y, 0);
                        rb.velocity = Vector3.Lerp(rb.velocity, targetVelocity, 1f * Time.deltaTime);
                    }
                }
            }
        }
        else
        {
            MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * 1.25f);
        }
    }

    /// <summary>
    /// Another steering variant: aggresive sets velocity at plain speed, clumpsy approaches in
    /// bands (accelerating from 6.5 units, crawling under 6, moving directly between 6 and 6.5),
    /// and the rest accelerate at speed.
    /// </summary>
    void AI()
    {
        if (aiType == AIType.defansive)
        {
            toTarget = target.position + spinner.position;
        }
        else
        {
            toTarget = target.position - spinner.position;
        }
        spinnerOnPlane = new Vector3(spinner.position.x, 0, spinner.position.z);
        targetOnPlane = new Vector3(target.transform.position.x, 0, target.transform.position.z);
        distanceToTarget = Vector3.Distance(spinnerOnPlane, targetOnPlane);
        toTargetClamped = Vector3.ClampMagnitude(toTarget, 1f);
        if (aiType == AIType.aggresive)
        {
            MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed);
        }
        else if (aiType == AIType.clumpsy)
        {
            if (distanceToTarget >= 6.5f)
            {
                MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * (1.25f*speedMultipier));
            }
            else
            {
                if (distanceToTarget < 6f)
                {
                    MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * (speed * (0.25f*speedMultipier)));
                }
                else if (distanceToTarget > 0.05f)
                {
                    MoveSpinner(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed * speedMultipier);
                }
            }
        }
        else
        {
            MoveAI(new Vector3(toTargetClamped.x, 0, toTargetClamped.z) * speed);
        }
    }
    void MoveAI(Vector3 d)
    {
        // Applies d as acceleration, which ignores mass, so AI speed builds over several steps
        // instead of jumping.
        d.y = rb.velocity.y;
        rb.AddForce(d, ForceMode.Acceleration);
    }

    IEnumerator AIStart()
    {
        yield return new WaitForSeconds(3f);
        StartForce();
    }

    public void StartForce()
    {
        if (controllerType == ControllerType.player)
        {
            // The player gets a one-off impulse forward and slightly up, 30 × speedMultipier, and
            // swaps the menu particle for the gameplay ones; every top, AI too, then gets the 0.3
            // s movement lock.
            rb.AddForce(new Vector3(0, 0.3f, 1) * 30f * speedMultipier, ForceMode.Impulse);

            if (particleBody!=null)
            {
                particleBody.gameObject.SetActive(true);
            }
            if (particleFloor!=null)
            {
                particleFloor.gameObject.SetActive(true);
            }
            if (particleSpin!=null)
            {
                particleSpin.gameObject.SetActive(true);
            }
            if (particleMenu!=null)
            {
                particleMenu.gameObject.SetActive(false);
            }
        }
        
       
        StartCoroutine(SwitchCanMove());
    }

    public void StopSpinner()
    {
        canMove = false;
        targetVelocity = new Vector3(0, rb.velocity.y, 0);
        // One call brakes only partly: at a 0.02 s step t is 0.4, removing 40 % of horizontal
        // speed, and canMove false keeps steering from undoing it.
        rb.velocity = Vector3.Lerp(rb.velocity, targetVelocity, 20f * Time.deltaTime);
    }

    public void PlaySpinner()
    {
        // Sets the shared game state, which every top checks, not only this one.
        Singleton<GameManager>.Instance.gameState = GameManager.GameState.inGame;
        canMove = true;
    }

    private void MoveSpinner(Vector3 d)
    {
        // Replaces velocity at once but keeps the current vertical part, so falling and landing
        // still follow gravity.
        d.y = rb.velocity.y;
        rb.velocity = d;
    }

    public void Break(Vector3 exPos, float expForce, Spinner s)
    {
        // Runs once per top: the inGame and isBroken guards make later calls do nothing.
        if (Singleton<GameManager>.Instance.gameState==GameManager.GameState.inGame)
        {
            if (!isBroken)
            {
                if (particleBody!=null)
                {
                    particleBody.gameObject.SetActive(false);
                }
                if (particleFloor!=null)
                {
                    particleFloor.gameObject.SetActive(false);
                }
                if (particleSpin!=null)
                {
                    particleSpin.gameObject.SetActive(false);
                }
                if (particleMenu!=null)
                {
                    particleMenu.gameObject.SetActive(false);
                }
                if (particleRage != null)
                {
                    particleRage.gameObject.SetActive(false);
                }

                trail.enabled = false;

                // A kinematic body and trigger collider take the shell out of physics contact
                // while BreakParts scatters the pieces from exPos.
                rb.isKinematic = true;
                sphere.isTrigger = true;

                spinnerRoot.BreakParts(exPos, expForce);
                nameHolder.gameObject.SetActive(false);

                isBroken = true;
                // this is the top that visibly breaks and s the one used for bookkeeping; every
                // call in this class passes the same top for both.
                if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Normal)
                {
                    Hill.current.onTopSpinners.Remove(s);
                }
                else if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown)
                {
                    // Crown mode brings broken tops back through SpawnWithDelay instead of ending
                    // their round.
                    StartCoroutine(SpawnWithDelay(s));
                }

                // Rank is the count before removal: with 5 tops left the one that breaks places
                // 5th, and the last one left is never ranked here.
                s.rank = Singleton<PlayersManager>.Instance.players.Count;
                Singleton<PlayersManager>.Instance.spinnerChunks.Add(s.gameObject);
                Singleton<PlayersManager>.Instance.players.Remove(s.gameObject);

                if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.BattleRoyale)
                {
                    if (s.gameObject == Singleton<PlayersManager>.Instance.currentPlayer)
                    {
                        Singleton<GameManager>.Instance.Vibrate(HapticTypes.Failure);
                        // sentString names who to blame: the last hitter's name, or "self" if no
                        // top had touched this one.
                        if(s.killer != null)
                            {sentString = s.killer._name;}
                        else
                            {sentString = "self";}
                        CheckRevive(sentString, s.rank);
                    }
                    // One top left ends the round: if it is the player, the player has won and the
                    // revive ad path or a direct EndMatch follows; otherwise an AI won and every
                    // top is stopped in endGame.
                    if (Singleton<PlayersManager>.Instance.players.Count == 1)
                    {
                        if (Singleton<PlayersManager>.Instance.players[0] == Singleton<PlayersManager>.Instance.currentPlayer)
                        {
                            if (Singleton<SettingsManager>.Instance.useRevive)
                            {
                                if (Singleton<AdsManager>.Instance.showRevive)
                                {
                                    ShowReviveVideoCheck(true, s.rank);
                                }
                                else
                                {
                                    Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();

                                    Singleton<GameManager>.Instance.EndMatch();
                                }
                            }
                            else
                            {
                                Debug.Log("No Revive");

                                Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();

                                Singleton<GameManager>.Instance.EndMatch();
                            }
                        }
                        else
                        {
                            Singleton<GameManager>.Instance.gameState = GameManager.GameState.endGame;
                            Singleton<PlayersManager>.Instance.StopAllPlayers();
                        }
                    }
                    else
                    {
                        // With more than one left, the rest re-target, given the broken top's
                        // body.
                        Singleton<PlayersManager>.Instance.SendPickATargetMessage(s.spinner);
                    }
                }
            }
        }
    }
    void CheckRevive(string sentString,int rank)
    {
        // The parameter sentString shadows the field of the same name; PlayerDies reads the field,
        // which Break has already set to the same value. AdsManager keeps the name and rank for
        // the revive screen.
        Singleton<AdsManager>.Instance.killername = sentString;

        Singleton<AdsManager>.Instance.spinnerRank = rank;


        if (Singleton<SettingsManager>.Instance.useRevive)
        {
            // With showRevive off, a revive is offered only if a rewarded ad is ready and
            // canReviveInGame is set, and outside tournaments only when normalModeRevive allows;
            // with no ad ready, VIP or remove-ads buyers still get the revive screen with its last
            // argument true.
            if (!Singleton<AdsManager>.Instance.showRevive)
            {
                if(Singleton<AdsManager>.Instance.IsRewardedReady())
                {
                    if (Singleton<ProgressManager>.Instance.canReviveInGame)
                    {
                        if (Singleton<TournamentManager>.Instance.isTournamentMatch)
                        {
                            Singleton<MenuManager>.Instance.OpenReviveCanvas(sentString, rank, false);
                        }
                        else
                        {
                            if (Singleton<SettingsManager>.Instance.normalModeRevive)
                            {
                                Singleton<MenuManager>.Instance.OpenReviveCanvas(sentString, rank, false);

                            }
                            else
                            {
                                PlayerDies(rank);
                            }
                        }
                    }
                    else
                    {
                        PlayerDies(rank);
                    }
                }
                else
                {
                    if (Singleton<DataManager>.Instance.GetIsVIP() || Singleton<DataManager>.Instance.GetHasPurchasedRemoveAds())
                    {
                        Singleton<MenuManager>.Instance.OpenReviveCanvas(sentString, rank, true);
                    }
                    else
                    {
                        PlayerDies(rank);
                    }
                }
            }
            else
            {
                // With showRevive on, the decision moves to ShowReviveVideoCheck as a loss.
                ShowReviveVideoCheck(false, rank);
            }
        }
        else
        {
            /// Show Direct die with no revive

            Debug.Log("No Revive");

            PlayerDies(rank);
        }
    }

    void ShowReviveVideoCheck(bool win,int rank)
    {
        // On Android and iOS a player without VIP or remove-ads sees the rewarded ad with the win
        // flag and the match ends; with either purchase a win ends the match and a loss goes to
        // PlayerDies. On other platforms no ad plays: a win ends the match and a loss goes to
        // PlayerDies whatever was bought.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!Singleton<DataManager>.Instance.GetIsVIP() && !Singleton<DataManager>.Instance.GetHasPurchasedRemoveAds())
            {
                Debug.Log("##### Revive video not shown in Editor mode but player doesnot have premium or no ads");

                Debug.Log("##### Revive Video will be shown here for lose");

                Singleton<AdsManager>.Instance.ShowRewarded(" ", false, null, false, false, true, win);

                Singleton<GameManager>.Instance.EndMatch();
            }
            else
            {
                Debug.Log("##### Revive video not shown in Editor mode but player doesnot have premium or no ads");

                if (win)
                {
                    Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();

                    Singleton<GameManager>.Instance.EndMatch();
                }
                else
                {
                    PlayerDies(rank);
                }
            }
        }
        else
        {
            if (win)
            {
                if (!Singleton<DataManager>.Instance.GetIsVIP() && !Singleton<DataManager>.Instance.GetHasPurchasedRemoveAds())
                {
                    Debug.Log("##### Revive video not shown in Editor mode but player doesnot have premium or no ads");

                    Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();

                    Singleton<GameManager>.Instance.EndMatch();
                }
                else
                {
                    Debug.Log("##### Revive video not shown in Editor mode but player has premium or no ads");

                    Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();

                    Singleton<GameManager>.Instance.EndMatch();
                }
            }
            else
            {
                if (!Singleton<DataManager>.Instance.GetIsVIP() && !Singleton<DataManager>.Instance.GetHasPurchasedRemoveAds())
                {
                    Debug.Log("##### Revive video not shown in Editor mode but player doesnot have premium or no ads");

                    PlayerDies(rank);
                }
                else
                {
                    Debug.Log("##### Revive video not shown in Editor mode but player has premium or no ads");

                    PlayerDies(rank);
                }
            }
        }

    }

    void PlayerDies(int rank)
    {
        // Stores 0 revives and the menu's kill count as final totals, then swaps the in-game
        // canvas for the death screen with the killer name from sentString and the rank as text.
        Singleton<ProgressManager>.Instance.SetEndGameProgress(0,Singleton<MenuManager>.Instance.KillCount);
        Singleton<MenuManager>.Instance.CloseInGameCanvas();
        Singleton<MenuManager>.Instance.OpenPlayerDiesInstantCanvas(sentString, rank.ToString());
    }

    void OnSpawnPlayer()
    {
        // Callback for the respawn countdown: spawns the player again and gives the new top the
        // start impulse and gameplay particles.
        Singleton<GameManager>.Instance.SpawnPlayer(false, 1);

        Singleton<PlayersManager>.Instance.currentPlayer.GetComponent<Spinner>().StartForce();
    }

    IEnumerator SpawnWithDelay(Spinner s)
    {
        // Player respawn waits on GameManager's countdown; AI tops come back after 1 s at their
        // start position with the same name, controller, current tactic and colour.
        if (s.controllerType == ControllerType.player)
        {
            Singleton<GameManager>.Instance.ReSpawnCountDown(OnSpawnPlayer);
        }

        yield return new WaitForSeconds(1);

        if (s.controllerType == ControllerType.AI)
        {
            Singleton<GameManager>.Instance.SpawnAI(s.startPosition, s._name, s.controllerType, s.aiType, s.playerColor);
        }
    }



    private void OnCollisionEnter(Collision collision)
    {
        // Unity calls this on both tops of a collision, so each side runs the same steps and
        // pushes the other.
        if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
        {
            if (collision.gameObject.GetComponent<Spinner>())
            {
                this.contact = collision.contacts[0];
                enemy = collision.transform.gameObject.GetComponent<Spinner>();

                // Zero experience is lifted to 1 on both sides, so the burst size, break sums and
                // force terms below always include at least 1.
                experience = experience == 0 ? 1 : experience;
                enemy.experience = enemy.experience == 0 ? 1 : enemy.experience;

                m_speed = Mathf.Abs(rb.velocity.magnitude);
                e_speed = Math.Abs(enemy.rb.velocity.magnitude);

                if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown)
                {
                    // In crown mode a defansive crown holder turns on whoever hits it.
                    if (aiType == AIType.defansive && hasCrown)
                    {
                        target = enemy.transform;
                    }
                }

                // Only the faster top spawns the burst, sized 2 × (1 + experience / 10):
                // experience 5 gives 3.
                if (m_speed > e_speed)
                {
                    tempBurst = Instantiate(particleBurst, contact.point, Quaternion.identity);
                    tempBurst.transform.localScale = Vector3.one * 2 * (1 + ((float)experience / 10));
                }

                if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown)
                {
                    // A break needs relative speed above threshold × (1 + experience / 9):
                    // threshold 29 with experience 1 needs more than about 32.2.
                    if (collision.relativeVelocity.magnitude > threshold * (1 + (experience / 9f)))
                    {
                        if (controllerType == ControllerType.player && enemy.controllerType == ControllerType.AI)
                        {
                            // A player who is not steering is at a disadvantage: a quarter of its
                            // own speed value comes off its side and a quarter of the AI's is
                            // added to the AI side, from whichever top runs the handler.
                            m_speed = !touchBegan ? m_speed - (speed / 4) : m_speed;
                            e_speed = !touchBegan ? e_speed + (enemy.speed / 4) : e_speed;

                        }
                        else if (controllerType == ControllerType.AI && enemy.controllerType == ControllerType.player)
                        {
                            m_speed = !enemy.touchBegan ? m_speed + (speed / 4) : m_speed;
                            e_speed = !enemy.touchBegan ? e_speed - (enemy.speed / 4) : e_speed;

                        }

                        // Experience then adds straight onto speed, so a top with more kills can
                        // beat a slightly faster one.
                        m_speed += experience;
                        e_speed += enemy.experience;


                        if (m_speed > e_speed)
                        {
                            UpdateExp();
                            // The winner gains experience and breaks the loser with force e_speed
                            // / 1.7.
                            enemy.Break(contact.point, (e_speed / 1.7f), enemy);

                            if (controllerType == ControllerType.player)
                            {
                                Singleton<MenuManager>.Instance.KillCount += 1;
                            }

                        }

                    }
                }



                vel = rb.velocity;

                StartCoroutine(SwitchCanMove3(enemy.experience / 20f));

                // Without physicsChange the base force resets to 8 per collision; with it, the
                // value grown by UpdateExp is kept.
                forceAmount = !Singleton<SettingsManager>.Instance.physicsChange ? 8 : forceAmount;

                forceAmount = !Singleton<SettingsManager>.Instance.rageOn ? forceAmount : (inRageMode? forceAmount * Singleton<SettingsManager>.Instance.rageForce:forceAmount);

                // The result is an addition, not a scale: forceAmount 8 with experience 5 against
                // 2 gives 8 + 0.25 = 8.25, and with 2 against 10 gives 8 − 0.5 = 7.5. Equal
                // experience leaves it unchanged.
                if (experience > enemy.experience)
                {
                    forceAmount = forceAmount * 1 + (experience / 20f);
                }
                else if (experience < enemy.experience)
                {
                    forceAmount = forceAmount * 1 - (enemy.experience / 20f);
                }

                // The impulse goes to the other top's body, horizontal only, against the contact
                // normal.
                collision.transform.GetComponent<Rigidbody>().AddForce(new Vector3(-contact.normal.x * forceAmount, 0, -contact.normal.z * forceAmount), ForceMode.Impulse);

                // This top becomes the other's killer, and ChangeAIType then ends rage and, for
                // AI, rolls a new tactic.
                ChangeKiller(enemy);

                ChangeAIType();
            }

            if (collision.gameObject.CompareTag("ground"))
            {
                // Touching ground breaks the top; the last hitter, if any, is credited first.
                if (killer != null)
                {
                    killer.UpdateExp();
                    if (killer.controllerType == ControllerType.player)
                    {
                        Singleton<MenuManager>.Instance.KillCount += 1;
                    }
                }

                Break(spinner.position, 10f, this);
            }

            if (collision.gameObject.CompareTag("bounce"))
            {
                if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
                {
                    // Bounce surfaces push back along the contact normal, 5 for bounce and 9 for
                    // maxbounce, with the 0.3 s lock so steering does not cancel the push.
                    bounceContact = collision.contacts[0];
                    StartCoroutine(SwitchCanMove());
                    rb.AddForce(new Vector3(bounceContact.normal.x * 5f, 0, bounceContact.normal.z * 5f), ForceMode.Impulse);
                    ChangeAIType();
                }
            }

            if (collision.gameObject.CompareTag("maxbounce"))
            {
                if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
                {
                    bounceContact = collision.contacts[0];
                    StartCoroutine(SwitchCanMove());
                    rb.AddForce(new Vector3(bounceContact.normal.x * 9f, 0, bounceContact.normal.z * 9f), ForceMode.Impulse);
                    ChangeAIType();
                }
            }
        }

    }
    void OnTriggerEnter(Collider other)
    {
        // Ramps launch the top along the ramp's forward axis with impulse 30 and the usual 0.3 s
        // lock.
        if (other.gameObject.CompareTag("ramp"))
        {
            if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
            {
                StartCoroutine(SwitchCanMove());

                rb.AddForce(other.transform.forward * 30f, ForceMode.Impulse);
            }
            
        }

    }

    void ChangeKiller(Spinner s)
    {
        s.killer = this;
    }

    void OnTriggerExit(Collider other)
    {
        // In battle royale, leaving the out zone counts as a knock-out, credited to the last
        // hitter as on ground contact.
        if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.BattleRoyale)
        {
            if (other.CompareTag("out"))
            {
                if (killer != null)
                {
                    killer.UpdateExp();
                    if (killer.controllerType == ControllerType.player)
                    {
                        Singleton<MenuManager>.Instance.KillCount += 1;
                    }
                }
                Break(spinner.position, 10f, this);
            }
        }
    }

    /// <summary>
    /// Ends rage and restores speed from baseSpeed, which an AI gets back even with rage off. For
    /// AI it then sets a new tactic from the settings roll, rescales speed relative to the base
    /// type, and picks a new target.
    /// </summary>
    public void ChangeAIType()
    {
        if (Singleton<SettingsManager>.Instance.rageOn)
        {
            rageTimer = 0;
            inRageMode = false;
            speed = baseSpeed;

            // Stops the cached fire trail but keeps it for the next rage.
            if (particleRage != null && rageParticleSystem != null)
            {
                rageParticleSystem.mainParticle.Stop();
            }
        }
        
        

        // The player only gets a haptic pulse and an emptied rage bar; its speed is restored only
        // by the rage branch above.
        if (controllerType == ControllerType.player)
        {
            Singleton<GameManager>.Instance.Vibrate(HapticTypes.MediumImpact);
            Singleton<MenuManager>.Instance.rageFiller.fillAmount = 0;
            Singleton<MenuManager>.Instance.RageAnimationStop();
        }
        else
        {
            speed = baseSpeed;
            NextAITypeID = Singleton<SettingsManager>.Instance.GetRandomAITYPE();

            // Speeds are relative to baseType: a base offansive at 3.2 turning aggresive runs at
            // 6.4, and a base aggresive at 7 turning offansive runs at 3.5. A pairing not listed
            // keeps baseSpeed.
            switch (NextAITypeID)
            {
                case 0:

                    aiType = AIType.offansive;
                    if (baseType == AIType.aggresive || baseType == AIType.aggresive2)
                    {
                        speed = baseSpeed / 2;
                    }
                    if (baseType == AIType.offansive)
                    {
                        speed = baseSpeed;
                    }
                    break;

                case 1:
                    aiType = AIType.aggresive;
                    if (baseType == AIType.offansive || baseType == AIType.center)
                    {
                        speed = baseSpeed * 2;
                    }
                    if (baseType == AIType.aggresive)
                    {
                        speed = baseSpeed;
                    }

                    break;
                case 2:
                    aiType = AIType.aggresive2;
                    if (baseType == AIType.offansive || baseType == AIType.center)
                    {
                        speed = baseSpeed * 2;
                    }
                    if (baseType == AIType.aggresive2)
                    {
                        speed = baseSpeed;
                    }
                    break;
                case 3:
                    aiType = AIType.center;
                    if (baseType == AIType.aggresive || baseType == AIType.aggresive2)
                    {
                        // Aggresive bases turning center take a fixed 5.6 instead of a value
                        // derived from baseSpeed.
                        speed = 5.6f;
                    }
                    if (baseType == AIType.center)
                    {
                        speed = baseSpeed;
                    }
                    break;
                default:
                    // Any roll outside 0–3 falls back to offansive at baseSpeed.
                    aiType = AIType.offansive;
                    break;

            }
            
            // A new tactic needs a matching target, so one is picked at once.
            PickATarget();
        }
    }
}
