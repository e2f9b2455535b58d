/*
 * Builds a vertically scrolling level one step at a time. Each generatorStep makes a weighted pick
 * among the LevelDescriptor elements allowed at the current height and not locked. It takes an
 * instance from that element's pool, places it at a random X inside levelWidth and raises currentY
 * by objectGapHeight. Initialize must run after settings is assigned and before any step, because
 * it sets the parent transform and fills the element pools. Four counters shared across steps lock
 * an element type after it spawns and unlock it once enough objects of other types have been
 * placed. generateUntilY repeats steps until currentY reaches a target.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class WorldGenerator : MonoBehaviour
{
    /// <summary>
    /// Total number of pooled instances, shared out across elements by weight: weights 2, 3 and 5
    /// (sum 10) give pools of 6, 9 and 15.
    /// </summary>
    const int POOL_SIZE = 30;
    
    public LevelDescriptor settings;
    /// <summary>
    /// Height at which the next object is placed; each platform, enemy or power-up step adds
    /// settings.objectGapHeight to it.
    /// </summary>
    public float currentY = 0f;
    /// <summary>
    /// X of the last platform, enemy or power-up placed; shape steps take their candidate X as an
    /// offset from it.
    /// </summary>
    public float currentX = 0f;
    /// <summary>
    /// Parent of every spawned object, set in Initialize. Instances are attached with
    /// worldPositionStays false, so the localPosition written afterwards is in this transform's
    /// space.
    /// </summary>
    Transform platformContainer;

    /// <summary>
    /// The element chosen by the previous pick and how many more times in a row it has been chosen;
    /// together they enforce maximumSuccessiveInstances.
    /// </summary>
    LevelDescriptor.RandomElementDescriptor lastDesc = null;
    int lastTypeSuccessiveCount = 0;

    /// <summary>
    /// Payload handed to shape generator components: this generator, the chosen descriptor and the
    /// X proposed for the shape.
    /// </summary>
    public class WorldGeneratorStepMessage
    {
        public WorldGenerator gen;
        public LevelDescriptor.RandomElementDescriptor desc;
        public float candidateX; 
        
        public WorldGeneratorStepMessage(WorldGenerator igen, LevelDescriptor.RandomElementDescriptor idesc, float icandidateX)
        {
            gen = igen;
            desc = idesc;
            candidateX = icandidateX;
        }
    }

    /// <summary>
    /// One generator shared by all instances, seeded from the clock so that runs differ; the tick
    /// count is cast to int for the seed.
    /// </summary>
    static System.Random random = new System.Random((int)System.DateTime.Now.Ticks);
    List<string> debugRandomResults = new List<string>();

    //nextShapeIn, ile instancji obiektu innego typu niz ksztalt (3-10) 
    int nextShapeIn;
    //nextEnemyIn, ile instancji obiektu innego typu niz enemy (15-40)
    int nextEnemyIn;
    //nextPowerUpIn, ile instancji obiektu innego typu niz powerup (15-70)
    int nextPowerUpIn;
    //nextVertPlatformIn, ile instancji obiektu innego typu niz vertikal platform (1-3)
    int nextVerticalPlatform;

    float addtionalGap;

    /// <summary>
    /// Both are read again from GameControl.Instance each time an enemy spawns, to reach the marker
    /// template.
    /// </summary>
    protected GameTemplates gameTemplates;
    protected GameControl GLC;

    /// <summary>
    /// Returns a value in [min, max).
    /// </summary>
    private static float RandFloat(float min, float max)
    {
        // If max is below min, the result lies in (max, min] instead.
        return min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>
    /// Must be called, or settings assigned another way, before Initialize, because Initialize
    /// reads settings.
    /// </summary>
    public void setLevelDescriptor(LevelDescriptor desc)
    {
        settings = desc;
    }

    void ClearState()
    {
        
    }

    public void Initialize(float startY)
    {
        ClearState();
        
        currentY = startY;
        // Must be set before any step, since every spawn is parented to this transform.
        platformContainer = GameControl.Instance.GameWorld_Platforms.transform;
        
        InitializeLevelPools();
    }

    public void InitializeLevelPools()
    {
        var sumOfWeights = settings.calculateSumOfWeights();
            
        // With a total weight of zero, no OnInitialize message is sent and no pool is filled; the
        // division below relies on the sum being positive.
        if (sumOfWeights > 0)
        {
            settings.SendMessage("OnInitialize");

            foreach (var element in settings.GeneratorElements)
            {
                // Each pool gets its weight's share of POOL_SIZE, rounded to an integer, so small
                // weights can round to zero: weight 1 out of 100 gives 0.3, which rounds to 0.
                element.pool.fillPool(Mathf.RoundToInt(((float)element.probabilityWeight/sumOfWeights)*POOL_SIZE));
            }
        }
    }

    /// <summary>
    /// Picks a count in [min, max). The upper bound is exclusive, so (3, 10) gives 3 to 9. It then
    /// locks every Ksztalt element until decrements drive the count below zero and Unlock frees the
    /// type.
    /// </summary>
    void NextShapeIn(int min, int max)
    {
        nextShapeIn = random.Next(min, max);

        foreach (var element in settings.GeneratorElements)
        {
            if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.Ksztalt)
            {
                element.isLocked = true;
            }
        }
    }

    /// <summary>
    /// Same pattern for Enemy elements; (15, 40) gives 15 to 39.
    /// </summary>
    void NextEnemyIn(int min, int max)
    {
        nextEnemyIn = random.Next(min, max);

        foreach (var element in settings.GeneratorElements)
        {
            if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.Enemy)
            {
                element.isLocked = true;
            }
        }
    }

    /// <summary>
    /// Same pattern for PowerUp elements; (15, 70) gives 15 to 69.
    /// </summary>
    void NextPowerUpIn(int min, int max)
    {
        nextPowerUpIn = random.Next(min, max);

        foreach (var element in settings.GeneratorElements)
        {
            if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.PowerUp)
            {
                element.isLocked = true;
            }
        }
    }

    /// <summary>
    /// Same pattern for VerticalPlatform elements. (1, 3) gives only 1 or 2, so a count of 1 needs
    /// two decrementing placements before Unlock frees the type.
    /// </summary>
    void nextVertPlatformIn(int min, int max)
    {
        nextVerticalPlatform = random.Next(min, max);

        foreach (var element in settings.GeneratorElements)
        {
            if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.VerticalPlatform)
            {
                element.isLocked = true;
            }
        }
    }

    public void DebugDumpRandomResults()
    {
        try
        {
            var results = String.Join(Environment.NewLine, debugRandomResults.ToArray());
        }
        catch
        {
        }
    }

    /// <summary>
    /// Runs at the start of each step and frees each type whose counter is below zero. A counter at
    /// exactly zero still keeps its type locked. Counters go on falling afterwards, so a type stays
    /// free until its own spawn resets its counter and locks it again.
    /// </summary>
    void Unlock()
    {
        //nextShapeIn, ile instancji obiektu innego typu niz ksztalt (3-10) 
        if (nextShapeIn < 0)
        {
            foreach (var element in settings.GeneratorElements)
            {
                if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.Ksztalt)
                {
                    element.isLocked = false;
                }
            }
        }

        //nextEnemyIn, ile instancji obiektu innego typu niz enemy (15-40)
        if (nextEnemyIn < 0)
        {
            foreach (var element in settings.GeneratorElements)
            {
                if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.Enemy)
                {
                    element.isLocked = false;
                }
            }
        }

        //nextPowerUpIn, ile instancji obiektu innego typu niz powerup (15-70)
        if (nextPowerUpIn < 0)
        {
            foreach (var element in settings.GeneratorElements)
            {
                if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.PowerUp)
                {
                    element.isLocked = false;
                }
            }
        }

        //nextVertPlatformIn, ile instancji obiektu innego typu niz vertikal platform (1-3)
        if (nextVerticalPlatform < 0)
        {
            foreach (var element in settings.GeneratorElements)
            {
                if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.VerticalPlatform)
                {
                    element.isLocked = false;
                }
            }
        }

    }

    /// <summary>
    /// One weighted pick per call. Unlock runs first, so types whose counters have expired take
    /// part in this pick. The counter updates in each branch decide which types are locked for
    /// later steps.
    /// </summary>
    public void generatorStep()
    {
        //MAIN LOOP BEGIN
        //foreach step, at least one object is being generated

        Unlock();

        var sumOfWeights = settings.calculateSumOfWeightsForHeight(currentY);
        // Yields an integer from 0 to sumOfWeights - 1. The first unlocked element whose running
        // weight total exceeds it is picked. If no total exceeds it, the step ends with
        // objectGenerated false.
        float randomValue = random.Next(0, sumOfWeights);
        // Running total of the weights of the eligible, unlocked elements seen so far.
        int loopValueCounter = 0;
        bool objectGenerated = false;

        // Elements are tested in list order, and a maximum height of 0 means no upper limit.
        // Example: eligible weights 5, 3 and 2 with randomValue 6 give running totals 5, 8 and 10,
        // so the second element is picked.
        foreach (var element in settings.GeneratorElements)
        {
            //check height
            if (currentY >= element.objectMinimumHeight)
            {
                //check if lower or equal to maximum
                if ((currentY <= element.objectMaximumHeight) || (element.objectMaximumHeight == 0))
                {
                    //check if current generated element type is "blocked"
                    if(element.isLocked)
                    {
                        continue;
                    }

                    loopValueCounter += element.probabilityWeight;

                    // Once randomValue is below the running total it stays below it. So if the
                    // picked element is refused, by the successive limit or an unknown type, the
                    // next eligible unlocked element in the list is taken instead.
                    if (randomValue < loopValueCounter)
                    {
                        // The count is 0 on an element's first pick, 1 on its second pick in a
                        // row, and so on; a refused pick still counts.
                        if (lastDesc != element)
                        {
                            lastDesc = element;
                            lastTypeSuccessiveCount = 0;
                        }
                        else
                        {
                            lastTypeSuccessiveCount++;
                        }

                        // With maximumSuccessiveInstances 2, the first two picks in a row pass
                        // (counts 0 and 1) and the third (count 2) is refused; a value of 0
                        // disables the limit. If a fallback element is then taken, it becomes
                        // lastDesc and the count restarts.
                        if (lastTypeSuccessiveCount >= element.maximumSuccessiveInstances && element.maximumSuccessiveInstances != 0)
                        {
                            Debug.Log("Blocked max succ count for " + element.template.name);
                        }
                        else
                        {
                            // Static and vertical platforms decrement all four counters first; a
                            // vertical platform then resets its own counter, which locks that type
                            // again.
                            if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.ObiektStatyczny || element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.VerticalPlatform)
                            {
                                GameObject templatePlatformInstance = null;

                                nextShapeIn -= 1;
                                nextEnemyIn -= 1;
                                nextPowerUpIn -= 1;
                                nextVerticalPlatform -= 1;

                                if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.VerticalPlatform)
                                {
                                    nextVertPlatformIn(1, 3);
                                    templatePlatformInstance = element.pool.requestObject();
                                }
                                else
                                {
                                    templatePlatformInstance = element.pool.requestObject();
                                }

                                templatePlatformInstance.transform.SetParent(platformContainer, false);

                                //our value should be from one of ranges
                                var addedX = RandFloat(settings.objectMinimumXDisplace, settings.objectMaximumXDisplace);

                                // A displacement at or beyond ±levelWidth is pulled back toward
                                // the centre by a random amount in [max(min, overshoot), max).
                                // Example: width 10, displace range 2 to 14 and addedX 12 give a
                                // shift in [2, 14), so addedX ends in (-2, 10]. A result still at
                                // the edge is only logged.
                                if (addedX <= -settings.levelWidth || addedX >= settings.levelWidth)
                                {
                                    addedX += (-Mathf.Sign(addedX) * RandFloat(Mathf.Max(settings.objectMinimumXDisplace, Mathf.Abs(addedX) - settings.levelWidth), settings.objectMaximumXDisplace));
                                }
                                if (Mathf.Abs(addedX) >= settings.levelWidth)
                                {
                                    Debug.Log("WORLD GENERATOR OBJECT OUT OF LEVEL BOUNDS");
                                }

                                // Platforms are placed at the absolute addedX, not at an offset
                                // from currentX, at the current height.
                                templatePlatformInstance.transform.localPosition = new Vector3(addedX, currentY, 0);
                                templatePlatformInstance.SetActive(true);

                                // OnGeneratorSpawn is sent, with this generator as its argument,
                                // only to objects that carry a PlatformMovementBehaviour.
                                if (templatePlatformInstance.GetComponent<PlatformMovementBehaviour>())
                                {
                                    templatePlatformInstance.SendMessage("OnGeneratorSpawn", this);
                                }

                                currentX = addedX;
                                currentY += settings.objectGapHeight;

                                objectGenerated = true;

                                break;
                            }
                            else if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.Enemy)
                            {
                                // Enemies decrement the shape and power-up counters, lock vertical
                                // platforms again and lock enemies for 15 to 39 placements;
                                // nextEnemyIn is reset, not decremented.
                                nextShapeIn -= 1;
                                nextPowerUpIn -= 1;


                                nextVertPlatformIn(1, 3);
                                NextEnemyIn(15, 40);
                                GameObject enemyInstance = element.pool.requestObject();
                                enemyInstance.transform.SetParent(platformContainer, false);

                                GLC = GameControl.Instance;
                                gameTemplates = GLC.gameTemplates;
                                //added marker
                                GameObject markerInstance = GameObject.Instantiate(gameTemplates.getMarkerTemplate(), Vector3.zero, Quaternion.identity);
                                markerInstance.transform.SetParent(enemyInstance.transform);
                                enemyInstance.GetComponent<EnemyBehaviour>().markerAdded = true;


                                //random x value from possibilities
                                var addedX = RandFloat(settings.objectMinimumXDisplace, settings.objectMaximumXDisplace);

                                if (addedX <= -settings.levelWidth || addedX >= settings.levelWidth)
                                {
                                    addedX += (-Mathf.Sign(addedX) * RandFloat(Mathf.Max(settings.objectMinimumXDisplace, Mathf.Abs(addedX) - settings.levelWidth), settings.objectMaximumXDisplace));
                                }
                                if (Mathf.Abs(addedX) >= settings.levelWidth)
                                {
                                    Debug.Log("WORLD GENERATOR OBJECT OUT OF LEVEL BOUNDS");
                                }

                                float tempOffset = 20; // hardcoding offsets for "fechu"

                                // The enemy sits 20 units above currentY, which is the height
                                // where the nested step below places its object.
                                enemyInstance.transform.localPosition = new Vector3(addedX, currentY + tempOffset, 0);
                                enemyInstance.SetActive(true);

                                if (enemyInstance.GetComponent<PlatformMovementBehaviour>())
                                {
                                    enemyInstance.SendMessage("OnGeneratorSpawn", this);
                                }

                                // The nested step runs before currentY advances, so it places its
                                // object at the same currentY and advances currentY itself; the
                                // lines after this add a second gap. It may pick another enemy and
                                // recurse again. Any currentX it writes is then replaced by the
                                // enemy's X.
                                generatorStep();

                                currentX = addedX;
                                currentY += settings.objectGapHeight;

                                objectGenerated = true;

                                break;

                            }
                            else if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.PowerUp)
                            {
                                // Power-ups decrement the shape and enemy counters and lock
                                // power-ups for 15 to 69 placements; the vertical platform counter
                                // is left unchanged.
                                nextShapeIn -= 1;
                                nextEnemyIn -= 1;


                                NextPowerUpIn(15, 70);
                                GameObject powerUpInstance = element.pool.requestObject();
                                powerUpInstance.transform.SetParent(platformContainer, false);

                                //random x value from possibilities
                                var addedX = RandFloat(settings.objectMinimumXDisplace, settings.objectMaximumXDisplace);

                                if (addedX <= -settings.levelWidth || addedX >= settings.levelWidth)
                                {
                                    addedX += (-Mathf.Sign(addedX) * RandFloat(Mathf.Max(settings.objectMinimumXDisplace, Mathf.Abs(addedX) - settings.levelWidth), settings.objectMaximumXDisplace));
                                }
                                if (Mathf.Abs(addedX) >= settings.levelWidth)
                                {
                                    Debug.Log("WORLD GENERATOR OBJECT OUT OF LEVEL BOUNDS");
                                }

                                powerUpInstance.transform.localPosition = new Vector3(addedX, currentY, 0);
                                powerUpInstance.SetActive(true);

                                if (powerUpInstance.GetComponent<PlatformMovementBehaviour>())
                                {
                                    powerUpInstance.SendMessage("OnGeneratorSpawn", this);
                                }

                                currentX = addedX;
                                currentY += settings.objectGapHeight;

                                objectGenerated = true;

                                break;
                            }
                            else if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.Ksztalt || element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.KsztaltBezOgraniczen)
                            {
                                // Ksztalt locks itself again for 3 to 9 placements.
                                // KsztaltBezOgraniczen is never locked by NextShapeIn and only
                                // decrements nextShapeIn. Both lock vertical platforms again.
                                nextEnemyIn -= 1;
                                nextPowerUpIn -= 1;
                                if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.Ksztalt)
                                {
                                    nextVertPlatformIn(1, 3);
                                    NextShapeIn(3, 10);
                                }
                                if (element.Type == LevelDescriptor.RandomElementDescriptor.ElementType.KsztaltBezOgraniczen)
                                {
                                    nextShapeIn -= 1;
                                    nextVertPlatformIn(1, 3);
                                }


                                // Unlike the other branches, X is an offset from currentX in a
                                // random direction. Mathf.Sign returns 1 for 0, so a zero draw
                                // goes right.
                                var candidateX = currentX + RandFloat(settings.objectMinimumXDisplace, settings.objectMaximumXDisplace) * Mathf.Sign(RandFloat(-1, 1));

                                // An out-of-range candidate is moved toward the centre by half the
                                // displace range. Example: width 10, range 2 to 10, currentX 7 and
                                // an offset of +5 give 12, which moves by 4 to 8.
                                if (candidateX <= -settings.levelWidth || candidateX >= settings.levelWidth)
                                {
                                    candidateX += (-Mathf.Sign(candidateX) * (settings.objectMaximumXDisplace - settings.objectMinimumXDisplace) / 2);
                                }



                                // Generator components are read from the element's template, not
                                // from a pooled instance, and each one present is called. This
                                // branch changes neither currentX nor currentY itself; the message
                                // carries this generator, whose fields are public.
                                if (element.template.GetComponent<CircleShapeObjectGenerator>())
                                {
                                    element.template.GetComponent<CircleShapeObjectGenerator>().OnGeneratorStep(new WorldGeneratorStepMessage(this, element, candidateX));
                                }

                                if (element.template.GetComponent<CustomShapeGenerator>())
                                {
                                    element.template.GetComponent<CustomShapeGenerator>().OnGeneratorStep(new WorldGeneratorStepMessage(this, element, candidateX));
                                }
                                if (element.template.GetComponent<CustomObjectGenerator>())
                                    element.template.GetComponent<CustomObjectGenerator>().generatorStep(this, element, candidateX);

                                objectGenerated = true;

                                break;
                            }
                            else
                            {
                                // With no break here, the loop goes on to the next eligible
                                // unlocked element.
                                Debug.Log("Unimplemented random world object type " + element.Type);
                            }
                        }
                    }
                }
            }
        }
        // Reached when no running total exceeded randomValue or every matching element was
        // refused.
        if(!objectGenerated)
        {
            Debug.Log("WARNING. No object generated in step");
        }
    }
    //MAIN LOOP END


    public void generateUntilY(float untilY)
    {
        // At most 200 steps run per call, so steps that leave currentY unchanged cannot keep the
        // loop going forever. An enemy step counts as one step even though it runs a nested step.
        var totalSafety = 200;
        while (currentY < untilY && totalSafety-- > 0)
        {
            generatorStep();
        }
    }
}
