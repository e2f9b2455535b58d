/*
 * Moves an enemy along one of several looping paths around its start point, fires pooled
 * projectiles on a timer, and handles damage and death. OnEnable picks the random parts of the
 * path and starts shooting, because pooled enemies are reused rather than rebuilt. Each
 * FixedUpdate advances a shared accumulator and hands it to the movement method for the chosen
 * path. When hits bring HP below one, the enemy awards its rewards, resets HP for reuse, returns
 * to cleanup and reports the kill to EndGamePanelScript. A screen-edge marker, flagged from
 * outside through markerAdded, tracks the enemy until it comes into view.
 */
using UnityEngine;

public class EnemyBehaviour : Enemy_Base
{

    public enum MovementType
    {
        Horizontal,
        Vertical,
        Circular,
        Diagonal,
        RandomMovement
    }

    public MovementType movement;
    public bool randomInitDisplace = true;
    public float movementRange = 3.5F;
    public float movementSpeed = 3.0F;
    public float initialOffset = 0;

    /// <summary>
    /// Signed position along the path, kept between -movementRange and movementRange by the
    /// back-and-forth paths.
    /// </summary>
    private float accumulator = 0;
    private float xRandPos;
    /// <summary>
    /// True while the accumulator grows; the movement methods flip it at each end of the range.
    /// </summary>
    private bool direction = true;
    private int crossDirection;



    public bool isSiteChangeOnMovement = true;
    private Vector2 localStartPoint = Vector2.zero;

    /*
     * Zmienne dotyczace strzelania
     */
    [Tooltip("Szybkostrzelnosc przeciwnika w sekundach")]
    public float shootROF = 2.0F;
    [Tooltip("Czy przeciwnik ma strzelac?")]
    public bool isShooting = false;

    public ObjectPoolContainer ExplosionEffect;

    /*
     * Zmienna dotyczaca losowego ruchu przeciwnika
     */
    private int randomMovement;

    // transform wskazujacy cel ataku
    private Transform playerTransform;

    // obiekty dotyczace przeciwnikow
    private Transform projectilemarker; // punkt wystrzalu pocisku
    public bool markerAdded = false; // czy dodany marker przeciwnika
    private GameObject markerChild;

    // zmienne dotyczace markera przeciwnika.
    private bool updateMarkerPos = false;
    private float newMarkerPos;
    private Camera cam;
    private int i;

    /// <summary>
    /// Bounces left and right around the start point. When the accumulator passes an end, it is
    /// clamped, the direction flips and the sprite is mirrored if enabled. With range 3.5, speed 3
    /// and a 0.02 fixed step, each step moves 0.06, so one sweep of 7 units takes about 117 steps.
    /// </summary>
    private void HorizontalMovement()
    {
        if (accumulator < -movementRange && !direction)
        {
            direction = true;
            accumulator = -movementRange;
            Vector3 scale = transform.localScale;

            if (isSiteChangeOnMovement)
                scale.x *= -1;
            transform.localScale = scale;
        }
        if (accumulator > movementRange && direction)
        {
            direction = false;
            accumulator = movementRange;

            Vector3 scale = transform.localScale;
            if (isSiteChangeOnMovement)
                scale.x *= -1;
            transform.localScale = scale;
        }

        Vector2 localPoint = localStartPoint + new Vector2(accumulator, 0);




        transform.localPosition = localPoint;
    }

    /// <summary>
    /// Same bounce on the y axis, at the random x offset picked in OnEnable.
    /// </summary>
    private void VerticalMovement()
    {
        if (accumulator < -movementRange && !direction)
        {
            direction = true;
            accumulator = -movementRange;
        }
        if (accumulator > movementRange && direction)
        {
            direction = false;
            accumulator = movementRange;
        }
        Vector2 localPoint = localStartPoint + new Vector2(xRandPos, accumulator);
        transform.localPosition = localPoint;


    }

    /// <summary>
    /// Moves x and y together, so the path is a 45 degree line. crossDirection decides whether it
    /// runs up-right or down-right.
    /// </summary>
    private void DiagonalMovement()
    {
        if (accumulator < -movementRange && !direction)
        {
            direction = true;
            accumulator = -movementRange;
            Vector3 scale = transform.localScale;
            if (isSiteChangeOnMovement)
                scale.x *= -1;
            transform.localScale = scale;
        }
        if (accumulator > movementRange && direction)
        {
            direction = false;
            accumulator = movementRange;
            Vector3 scale = transform.localScale;
            if (isSiteChangeOnMovement)
                scale.x *= -1;
            transform.localScale = scale;
        }

        Vector2 localPoint = localStartPoint + new Vector2(accumulator, accumulator * crossDirection);
        transform.localPosition = localPoint;
    }

    /// <summary>
    /// Only initialOffset is taken modulo 2π before the accumulated term is added. x is not offset
    /// by the start point, which OnEnable sets to 0 anyway.
    /// </summary>
    private void CircularMovement()
    {
        float angle = accumulator * (movementSpeed * 0.3f) + initialOffset % (2 * Mathf.PI);
        Vector3 localPoint = new Vector3
            (Mathf.Cos(angle) * (movementRange),
            (localStartPoint.y + Mathf.Sin(angle) * (movementRange)),
             0
            );
        transform.localPosition = localPoint;
    }

    void OnEnable()
    {
        // x is zeroed so every path is centred on the parent's x axis; only the starting height is
        // kept.
        localStartPoint = transform.localPosition;
        localStartPoint.x = 0;
        // The integer overload excludes the upper bound, giving 0 to 3, one per concrete path.
        randomMovement = Random.Range(0, 4);
        if (randomInitDisplace)
            accumulator = Random.Range(-movementRange, movementRange);

        xRandPos = Random.Range(-movementRange, movementRange);
        // Tag and colour are restored because a pooled enemy may come back changed from its last
        // use.
        gameObject.tag = "ENEMY";
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;

        if (isShooting)
        {
            projectilemarker = transform.FindChild("Scope");
            StartCoroutine(enemyShooting());
        }
    }

    // funkcja odpowiedzialna za strzal przeciwnika.
    System.Collections.IEnumerator enemyShooting()
    {
        // Fires every shootROF seconds. Paused intervals are skipped rather than delayed.
        for (; ; )
        {
            yield return new WaitForSeconds(shootROF);
            if (!gameObject)
                break;
            if (GameControl.isGamePaused) continue;
            GameObject proj = spawnProjectile();
            // This overrides the rotation copied in spawnProjectile, leaving the projectile
            // aligned with its new parent.
            proj.transform.localEulerAngles = Vector3.zero;
        }
    }

    // funkcja wystrzelajaca pocisk.
    GameObject spawnProjectile()
    {

        if (CarrotPrefs.isSfx) CarrotSoundManager.Instance.playSFX(5);
        // Projectiles come from the pool on this enemy's own ObjectPoolContainer and are parented
        // under the shared projectiles container.
        GameObject proj = this.GetComponent<ObjectPoolContainer>().pool.requestObject();
        proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
        proj.transform.position = projectilemarker.position;
        proj.GetComponent<SimpleProjectileController>().movementSpeed = 5.0F;
        proj.SetActive(true);
        proj.SendMessage("OnProjectileShot");
        proj.transform.rotation = this.transform.rotation;
    

        return proj;
    }

    void Awake()
    {

        // The integer range gives -1 or 0, so 0 maps to 1 and -1 stays -1, an even split.
        crossDirection = Random.Range(-1, 1) >= 0 ? 1 : -1;
        // The working HP starts full; OnDamageDealt restores it the same way after a kill.
        _HP = HP;
        myRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        shaderSpritesDefault = Shader.Find("Sprites/Default");
        shaderGUItext = Shader.Find("GUI/Text Shader");
    }

    // marker przeciwnika wskazujacy gdzie on sie znajduje.
    void markerPrzeciwnika()
    {
        cam = GameControl.Instance.camera;

        // Keeps the marker 0.2 above the top edge of the view at the enemy's x. Once that height
        // is at or above the enemy, meaning the enemy is on screen, the marker is destroyed and
        // tracking stops.
        newMarkerPos = cam.ViewportToWorldPoint(new Vector3(0, 1, 0)).y;
        newMarkerPos += 0.2f;
        markerChild.transform.position = new Vector3(markerChild.transform.parent.transform.position.x, newMarkerPos, markerChild.transform.parent.transform.position.z);
        if (markerChild.transform.position.y >= markerChild.transform.parent.transform.position.y)
        {
            updateMarkerPos = false;
            Destroy(markerChild);
        }
    }

    void FixedUpdate()
    {
        if (markerAdded)
        {
            // The flag is consumed once, so the marker child is looked up only after each new
            // marker is added.
            markerAdded = false;

            markerChild = transform.FindChild("Marker(Clone)").gameObject;
            if (markerChild != null)
                updateMarkerPos = true; // jezeli istnieje marker to go updatuj.

        }

        // Runs before the pause check, so the marker keeps following the camera during a pause.
        if (updateMarkerPos)
        {
            markerPrzeciwnika();
        }



        // Paths advance only while the game runs, so a pause does not make the enemy jump ahead.
        if (GameControl.isGamePaused) return;

        accumulator += Time.fixedDeltaTime * movementSpeed * (direction ? 1 : -1);

        if (movement == MovementType.Horizontal)
            HorizontalMovement();
        if (movement == MovementType.Vertical)
            VerticalMovement();
        if (movement == MovementType.Circular)
            CircularMovement();
        if (movement == MovementType.Diagonal)
            DiagonalMovement();
        if (movement == MovementType.RandomMovement)
        {
            if (randomMovement == 0)
                HorizontalMovement();
            if (randomMovement == 1)
                VerticalMovement();
            if (randomMovement == 2)
                CircularMovement();
            if (randomMovement == 3)
                DiagonalMovement();

        }

    }

    public void OnDestroyEnemy()
    {
        if (ExplosionEffect != null)
        {
            GameObject efekt = ExplosionEffect.pool.requestObject();
            efekt.transform.SetParent(GameControl.Instance.GameWorld_Platforms.transform, false);
            efekt.transform.position = this.transform.position;
            efekt.SetActive(true);
            efekt.SendMessage("OnProjectileShot");
        }
        MyPlayer.addExpEnemy(XP);
        EndGamePanelScript.addKilledEnemy(1);
    }

    void OnGC()
    {
        normalSprite();
    }

    public void OnDamageDealt()
    {
        // Damage is weapon damage times the skin multiplier. With HP 3, damage 1 and multiplier 2,
        // the first hit leaves 1 and the second leaves -1, which kills.
        _HP -= GameControl.Instance.currentWeaponDescriptor.weaponDamage* GameControl.Instance.playerInstance.GetComponent<MyPlayer>().currentSkin.damageMultiplier;
        StartCoroutine(HitAnimation());
        if (_HP < 1)
        {

            addCoins4Kill();
            addPoints4Kill();
            addGems4Kill();
            MissionControl.Event("EnemyHitKill");
            normalSprite();
            // HP is restored before cleanup so the pooled object comes back at full health.
            _HP = HP;
            GameControl.clean(gameObject);
            OnDestroyEnemy();

        }
    }
}
